/*
 * Shows a brightness bar whose arrow slides between two marker points, plus an optional debug
 * readout of the current value. Static members let other code set the arrow, value and debug flag
 * whether or not a bar exists yet. The arrow value is stored until Start applies it, and Start
 * also applies the debug flag. Each enable instantiates the brightness camera prefab, which
 * DestroyCamera removes.
 */
using TMPro;
using UnityEngine;

public class BrightnessBarBehaviour : MonoBehaviour
{
    public RectTransform BottomArrow;
    public RectTransform startingPoint;
    public RectTransform endingPoint;

    public GameObject BrightnessGOPrefab;
    private GameObject cameraRef;

    private static BrightnessBarBehaviour instance;

    public TextMeshProUGUI debugBrignessValue;

    /// <summary>
    /// Arrow percentage held until a bar instance exists; Start applies it.
    /// </summary>
    private static float initArrowValue;

    public static float currentbrightnessValue;

    private static bool hasToTurnOnDebug = false;

    private void Start()
    {
        instance = this;

        instance.SetArrowPosition(initArrowValue);

        SetBrightnessValue();
        
        if (hasToTurnOnDebug)
        {
            debugBrignessValue.gameObject.SetActive(true);
        }

    }

    private void OnEnable()
    {
        // Each enable creates a new camera instance, and cameraRef keeps only the latest one.
        InstantiateCameraBrightnessMenu();
    }
    void Update()
    {

    }

    public static void SetArrowPositionStatic(float percentage)
    {
        if (instance != null)
        {
            instance.SetArrowPosition(percentage);
        } else
        {
            initArrowValue = percentage;
        }
    }

    /// <summary>
    /// Linear mapping with no clamp: with start x 100 and end x 300, 25 gives 150, and values
    /// outside 0 to 100 place the arrow past the markers. World positions are used.
    /// </summary>
    private void SetArrowPosition(float percentage)
    {
        // Get the 2 points as floats
        float start = startingPoint.position.x;
        float end = endingPoint.position.x;

        // Change the x value for the bottom arrow 
        Vector3 pos = BottomArrow.position;
        pos.x = start + (percentage / 100f) * (end - start);

        // And finally change the x value of the bottom arrow to the new calculated position
        BottomArrow.position = pos;
    }

    public static void DestroyCamera()
    {
        if (instance != null)
        {
            instance.DestroyCameraPrefab();
        }
    }

    public void DestroyCameraPrefab()
    {
        Destroy(cameraRef);
    }

    public void InstantiateCameraBrightnessMenu()
    {
        cameraRef = Instantiate(BrightnessGOPrefab);
    }

    /// <summary>
    /// The value is stored statically so it survives until a bar exists, then the readout is
    /// refreshed.
    /// </summary>
    public static void SetBrightnessValue(float gamma)
    {
        currentbrightnessValue = gamma;
        SetBrightnessValue();
    }

    public static void SetBrightnessValue()
    {
        if (instance && instance.debugBrignessValue)
        {
            instance.debugBrignessValue.text = currentbrightnessValue.ToString();
        }
    }

    public static void TurnDebug()
    {
        // The flag lets a bar that starts later turn the debug text on in Start.
        hasToTurnOnDebug = true;
        if (instance && instance.debugBrignessValue)
        {
            instance.debugBrignessValue.gameObject.SetActive(true);
        }
    }


}
