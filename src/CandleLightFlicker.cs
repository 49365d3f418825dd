/*
 * Animates every Light found under this object when Start runs. Each frame it drifts each light's
 * range between two limits and nudges each light's local position toward a random point near where
 * it started. Start caches the lights and their starting local positions in index-aligned arrays.
 * Update then calls LightFlicker before ShakeLight. Lights added after Start are not picked up.
 */
using UnityEngine;

public class CandleLightFlicker : MonoBehaviour
{
    [Header("Light Movement")] 
    public float movementRange = 0.1f;
    public float movementSpeed = 0.5f;

    /// <summary>
    /// These limits and this speed act on Light.range, not on light intensity.
    /// </summary>
    [Header("Light Intencity")] 
    public float maxLightStrengh = 1.5f;
    public float minLightStrengh = 0.5f;
    public float lightChangeSpeed = 0.5f;

    private Vector3[] lightOriginalPos;
    private Vector3[] lightNewPos;
    private float currentLightStrengh;
    private float targetLight;
    private Light[] candleLight;
    private int ammountOfLights;
    private bool moveLight;
  
    private void Start()
    {
        candleLight = GetComponentsInChildren<Light>();
        ammountOfLights = candleLight.Length;
        lightOriginalPos = new Vector3[ammountOfLights];
        lightNewPos = new Vector3[ammountOfLights];

        for (int i = 0; i < ammountOfLights; i++)
        {
            lightOriginalPos[i] = candleLight[i].transform.localPosition;
        }
    }

    private void Update()
    {
        LightFlicker();
        ShakeLight();
    }

    private void ShakeLight()
    {
        if (!moveLight)
        {
            for (int i = 0; i < ammountOfLights; i++)
            {
                float x = Random.Range(-movementRange, movementRange);
                float y = Random.Range(-movementRange, movementRange);
                float z = Random.Range(-movementRange, movementRange);
                lightNewPos[i] = lightOriginalPos[i] + new Vector3(x, y, z);
            }

            moveLight = true;
        }

        if (moveLight)
        {
            for (int i = 0; i < ammountOfLights; i++)
            {
                candleLight[i].transform.localPosition = Vector3.MoveTowards(candleLight[i].transform.localPosition,
                    lightNewPos[i], Time.deltaTime * movementSpeed);

                float distance = Vector3.Distance(candleLight[i].transform.localPosition, lightNewPos[i]);
                // This is rewritten for each light in turn, so the last light's distance decides
                // when fresh random targets are picked.
                moveLight = (distance > .01f) ? true : false;
            }
        }
    }

    private void LightFlicker()
    {
        foreach (Light light in candleLight)
        {
            currentLightStrengh = light.range;
            // One targetLight is shared by all lights. A light at or above the maximum sends the
            // target to the minimum, and it stays there until a light falls to the minimum. With
            // the defaults, a full swing from 0.5 to 1.5 at 0.5 per second takes two seconds.
            if (currentLightStrengh >= maxLightStrengh) targetLight = minLightStrengh;
            else if (currentLightStrengh <= minLightStrengh || targetLight != minLightStrengh) targetLight = maxLightStrengh;
            currentLightStrengh =
                Mathf.MoveTowards(currentLightStrengh, targetLight, Time.deltaTime * lightChangeSpeed);
            light.range = currentLightStrengh;
        }
    }
}
