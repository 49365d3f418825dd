using UnityEngine;

public class ElectricCableHintRalbeZa : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Removes this object as soon as it starts.
        Destroy(gameObject);
    }
}
