/*
 * Drives a flickering light with self-restarting tweens. FlickerLight tweens the intensity to a
 * random value between minIntensity and maxIntensity and calls itself when done. FlickerPosition
 * separately jitters the light around the local position captured at Start. With flickerMaterial
 * on, each intensity pick is remapped to minInt–maxInt and applied to the listed renderers'
 * colors. A second class sets a new random intensity every frame instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public class LeanTweenLighterFlicker : MonoBehaviour
{
    public Light light;
    public float minIntensity;
    public float maxIntensity;
    public float maxPosition;
    public float lightSpeed;
    public float posSpeed;
    public bool flickerMaterial;
    [ShowIf("@flickerMaterial == true")] public string materialPropertyToSet = "_EmissionColor";
    [ShowIf("@flickerMaterial == true")] public List<Renderer> rendererList;
    [ShowIf("@flickerMaterial == true")] public float minInt;
    [ShowIf("@flickerMaterial == true")] public float maxInt;

    /// <summary>
    /// Filled in Start in rendererList order, so the same index in both lists refers to the same
    /// renderer.
    /// </summary>
    List<Color> origColors = new List<Color>();
    Vector3 localPosition;
    int positionID;
    GameObject m_internalGO;

    int lightID;
    int matId;

    /// <summary>
    /// Cancelling every tween on m_internalGO stops the self-restarting chains before the
    /// references are cleared.
    /// </summary>
    private void OnDestroy()
    {
        LeanTween.cancel(m_internalGO);
        m_internalGO = null;
        origColors?.Clear();
        origColors = null;
        rendererList?.Clear();
        rendererList = null;
        materialPropertyToSet = null;
        light = null;
    }

    public void Awake()
    {
        m_internalGO = gameObject;
    }

    public void Start()
    {
        localPosition = light.gameObject.transform.localPosition;

        if (flickerMaterial)
        {
            foreach (Renderer rend in rendererList)
            {
                origColors.Add(rend.material.GetColor(materialPropertyToSet));
            }
        }


        FlickerLight();
        FlickerPosition();
    }

    public void FlickerLight()
    {
        //cancel current light anim
        LeanTween.cancel(lightID);

        float rand = UnityEngine.Random.Range(minIntensity, maxIntensity);

        lightID =
            LeanTween.value(m_internalGO, light.intensity, rand, lightSpeed).
                setOnUpdate((float val) => light.intensity = val).setOnComplete(FlickerLight).id;


        if (flickerMaterial)
        {
            // Linear remap of rand onto minInt to maxInt. With intensities 1 to 3, rand 2.5 and a
            // material range of 0.5 to 1.5: (1.5 / 2) * 1 + 0.5 = 1.25.
            float result = (Mathf.Abs(rand - minIntensity) / Mathf.Abs(maxIntensity - minIntensity)) *
                (maxInt - minInt) + minInt;
            FlickerMaterial(result);
        }


    }

    
        public void FlickerPosition()
    {
        //cancel current position anim
        LeanTween.cancel(positionID);

        float x = UnityEngine.Random.Range(-maxPosition, maxPosition);
        float y = UnityEngine.Random.Range(-maxPosition, maxPosition);
        float z = UnityEngine.Random.Range(-maxPosition, maxPosition);

        Vector3 randomPos = new Vector3(x, y, z);

        // Each jitter starts from the base localPosition rather than the current one, so the light
        // never drifts more than maxPosition from the base on any axis.
        positionID = LeanTween.value(
            m_internalGO,
            localPosition,
            localPosition + randomPos,
            posSpeed)
            .setOnUpdate((Vector3 val) => light.gameObject.transform.localPosition = val,
            null).setOnComplete(FlickerPosition).id;
    }


    public void FlickerMaterial(float targetIntensity)
    {
        LeanTween.cancel(matId);
        
        foreach (int index in 0.To(rendererList.Count))
        {
            Material lightMat = rendererList[index].material;
            Color origCol = origColors[index];
            Color currentCol = lightMat.GetColor(materialPropertyToSet);

            // The target is the original color times the mapped intensity, so repeated flickers
            // don't compound on the current color.
            Color finalCol = origCol * targetIntensity;

            matId = LeanTween.value(
                m_internalGO,
                currentCol,
                finalCol,
                lightSpeed)
                .setOnUpdate((Color col) => lightMat.SetColor(materialPropertyToSet, col)).id;

            

        }

    }


}

public class LeanTweenLightFlickering : MonoBehaviour
{
    public Light light;
    public float minIntensity;
    public float maxIntensity;

    private void Update()
    {
        // Picks a new random intensity every frame with no easing, so the flicker rate follows the
        // frame rate.
        light.intensity =
            UnityEngine.Random.Range(minIntensity, maxIntensity);
    }
}
