using UnityEngine;
using UnityEngine.Serialization;

public class DansPiccoliArrangiamentiDiAnimazioni : MonoBehaviour
{
    [Header("MAS ADELANTE AGREGO LOS CASOS")]
    [SerializeField] private TypeOfFix fixType;
    

    enum TypeOfFix
    {
        AimAxisTO,
        Spin
    }

    private void Update()
    {
        AimAxisToThisPlace();
    }

    /// <summary>
    /// The target is Vector3.right as an offset from this object, so every
    /// instance looks along that direction from its own position.
    /// </summary>
    private void AimAxisToThisPlace()
    {
        var myLocation = transform.position;
        
        var someplace = myLocation + Vector3.right;
        transform.LookAt(someplace);
    }

    enum AimAxisWhereTo
    {
        Forward,
        Right,
        Up
    }
}
