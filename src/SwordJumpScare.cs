using UnityEngine;

/// <summary>
/// Sword shakes and its sound gets louder as the player comes near.
/// </summary>
public class SwordJumpScare : MonoBehaviour
{
    public GameObject player;
    public GameObject sword;
    private bool enabled = true;
    public float frequency = 10f;
    public float threshold = 2f;
    public float damp = 10f;
    private float volumeMult = 0.5f;
    AudioSource audio;
    Vector3 startLocal = new Vector3();
    // Start is called before the first frame update
    void Start()
    {
        startLocal = sword.transform.localPosition;

        audio = GetComponent<AudioSource>();
        // Sound starts after a random 0.1 to 1 s delay.
        LeanTween.value(gameObject, 0f, 1f, Random.Range(0.1f, 1f)).setOnComplete(() =>
        {
            GetComponent<AudioSource>().Play();
        });
    }

    // Update is called once per frame
    void Update()
    {
        Wiggle(frequency, startLocal);

    }

    void Wiggle(float freq, Vector3 startLocalPos)
    {
        float dist = Vector3.Distance(gameObject.transform.position, player.transform.position);

        //Function to normalize the power, ala f(0.5)=1 and f(threshold)=0
        float slope = -1f / (threshold - 0.5f); //Load the slope: Must be calculated out of the pivot point.
        float intercept = 1f - (slope * 0.5f); //Get the interceptor.


        // With threshold 2: slope is -1/1.5, intercept 4/3, so at distance 1.25 the value is 0.5;
        // full under 0.5, none past 2.
        float normalizedDist = dist > threshold ? 0 : dist < 0.5f ? 1 : (slope * dist) + intercept;

        // E.g. normalized 1, threshold 2, damp 10 gives a shake of 0.2.
        float power = normalizedDist * threshold / damp;

        Vector3 a = new Vector3(
        power * Mathf.PerlinNoise(freq * Time.time, 1.0f),
        power * Mathf.PerlinNoise(1, freq * Time.time),
        power * Mathf.PerlinNoise(freq * Time.time, freq * Time.time)
    );

        // Reset to the rest spot first so offsets do not build up frame to frame.
        sword.transform.localPosition = startLocalPos;
        sword.transform.localPosition = sword.transform.localPosition + a;
        audio.volume = volumeMult * (normalizedDist);

    }
}
