/*
 * Every frame copies the local position and rotation of one transform onto the other. The manda
 * field picks the direction.
 */
using UnityEngine;

public class NOPUEDODARCONLAROTACIONDELSTUNNER : MonoBehaviour
{
    /// <summary>
    /// a_b copies a onto b, and b_a copies b onto a.
    /// </summary>
    private enum MANDA
    {
        a_b,
        b_a
    }
    [SerializeField] Transform a;
    [SerializeField] Transform b;
    [SerializeField] MANDA manda;
    private void Update()
    {
        switch (manda)
        {
            case MANDA.a_b:
                Cosa(a,b);
                break;
            case MANDA.b_a:
                Cosa(b,a);
                break;
        }
    }

    private void Cosa(Transform a, Transform b)
    {
        b.localPosition = a.localPosition;
        b.localRotation = a.localRotation;
    }
}
