/*
 * Holds AudioSources for each floor surface and raycast settings for the inspector, but none of
 * the code shown reads them. Start and Update are empty. The only public method, StepSoundCall,
 * ignores its argument and logs an error each time it is called.
 */
using UnityEngine;

public class PlayerSounds : MonoBehaviour
{
	public AudioSource wood;
	public AudioSource tile;
	public AudioSource concrete;
	public AudioSource metal;
	public AudioSource carpet;
	public AudioSource water;
	public AudioSource blood;

	public LayerMask layerOfFloor;
	private RaycastHit hit;
	public float YPosition = 0.2f;
    public float XPosition = 0.1f;
    public float RaySize = 2f;

	public FloorSoundType sonido;

    // Use this for initialization
    void Start()
	{
       
    }

    // Update is called once per frame
    void Update()
	{

    }

    public void StepSoundCall(FloorSoundType sonido)
    {
        Debug.LogError("ERROR: UTILIZANDO PASOS ANTIGUOS. SI VEN ESTO POR FAVOR INFORMAR A EVLATIA");
    }
}
