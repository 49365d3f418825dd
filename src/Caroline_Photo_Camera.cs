/*
 * Captures a high-resolution PNG from a child camera and adjusts that camera's field of view and
 * depth of field. TakePicture renders the camera into an offscreen texture, copies the pixels to
 * the CPU, encodes them and writes a timestamped file. The focus methods update both a cached
 * field and the child DepthOfField component. useDepth, flipped by DeActivateFocus, controls
 * whether the effect is enabled and which label ButtonText returns.
 */
using System.IO;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class Caroline_Photo_Camera : MonoBehaviour
{
    private float focusDistance = 0.5f;
    private float focusRange = 0.1f;
    private float fov = 60.0f;

    /// <summary>
    /// Bounds handed out unchanged by focusThreshold: 0.5 in x and 100 in y.
    /// </summary>
    private Vector2 distanceses = new Vector2(0.5f, 100f);
    private Vector2 distanceRange = new Vector2(0.1f, 1f);

    /// <summary>
    /// Base size, width then height. Each is multiplied by resolutionMultiplier, so the defaults
    /// give 7680 by 4320 pixels.
    /// </summary>
    [SerializeField]
    private int[] photoRes = { 1920, 1080 };
    [SerializeField]
    private int resolutionMultiplier = 4;
    /// <summary>
    /// The trailing slash is required because the output path is built by plain concatenation.
    /// </summary>
    private string foldername = "ScreenShoots/"; 
    private bool useDepth = false;


    public void TakePicture()
    {
        //If the directory doesn't already exist, create it.
        if (System.IO.File.Exists(foldername) == false)
        {
            Directory.CreateDirectory(foldername);
        }

        Camera Camera = GetComponentInChildren<Camera>();
        string date = System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");

        // The camera must target this texture, which has a 24-bit depth buffer, before Render is
        // called.
        RenderTexture renderT = new RenderTexture(photoRes[0] * resolutionMultiplier,
                                                  photoRes[1] * resolutionMultiplier, 24);
        Camera.targetTexture = renderT;
        Texture2D texture = new Texture2D(photoRes[0] * resolutionMultiplier,
                                          photoRes[1] * resolutionMultiplier,
                                          TextureFormat.RGB24, false);
        Camera.Render();
        // ReadPixels copies from the active render texture, so it is set just before the read.
        RenderTexture.active = renderT;
        texture.ReadPixels(new Rect(0, 0, photoRes[0] * resolutionMultiplier,
                                    photoRes[1] * resolutionMultiplier), 0, 0);
        // Both are cleared so the camera draws to the screen again.
        Camera.targetTexture = null;
        RenderTexture.active = null; 
        // Destroy only works in play mode, so the editor path needs DestroyImmediate.
        if (Application.isPlaying)
            Destroy(renderT);
        else
            DestroyImmediate(renderT);

        byte[] bytes = texture.EncodeToPNG();
        if (Application.isPlaying)
            Destroy(texture);
        else
            DestroyImmediate(texture);
        // Names have second precision, so two captures in the same second share a path and the
        // later one replaces the earlier.
        File.WriteAllBytes(foldername + date + ".png", bytes);

    }
    /// <summary>
    /// Writes the cached distance and the effect's focalLength together. The enabled flag is
    /// toggled off and on only while focus is on, so a disabled effect stays disabled.
    /// </summary>
    public void ChangeCameraFocus(float focus)
    {
        DepthOfField depthOfField = GetComponentInChildren<DepthOfField>();

        focusDistance = focus;
        depthOfField.focalLength = focus;

        if(useDepth)
        {
            depthOfField.enabled = false;
            depthOfField.enabled= true;
        }
    }
    public void ChangeCameraFocusRange(float range)
    {
        DepthOfField depthOfField = GetComponentInChildren<DepthOfField>();

        focusRange = range;
        depthOfField.focalSize = range;

        if (useDepth)
        {
            depthOfField.enabled = false;
            depthOfField.enabled = true;
        }
    }

    public void ChangeTheFOV(float fov)
    {
        Camera Canmera = GetComponentInChildren<Camera>();    
        this.fov = fov;
        Canmera.fieldOfView=fov;
    }
    public Vector2 focusThreshold()
    {
        return distanceses;
    }
    public Vector2 FocusRange()
    {
        return distanceRange;
    } 

    /// <summary>
    /// These property setters change only the cached fields. The camera and DepthOfField keep their
    /// values until the matching Change method runs.
    /// </summary>
    public float fDistance
    { 
        get { return focusDistance; }
        set { focusDistance = value; }
    }
    public float fRange
    {
        get { return focusRange; }
        set { focusRange = value; }
    }

    public float F_O_V
    {
        get { return fov; }
        set { fov = value; }
    }
    /// <summary>
    /// useDepth starts false, so the first call turns the effect on.
    /// </summary>
    public void DeActivateFocus()
    {
        useDepth = !useDepth;
        GetComponentInChildren<DepthOfField>().enabled = useDepth;
    }
    public string ButtonText()
    {

        return useDepth ? "//TURN OFF FOCUS //" : "//TURN ON FOCUS//";

    }

    public void AlignWithView()
    {
        
    }



}
