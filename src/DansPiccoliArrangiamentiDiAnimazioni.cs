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
    /// The target reduces to Vector3.right in world space, not an offset from this object, so every
    /// instance looks toward that single point.
    /// </summary>
    private void AimAxisToThisPlace()
    {
        var myLocation = transform.position;
        
        var someplace = myLocation + Vector3.right - myLocation;
        transform.LookAt(someplace);
    }

    enum AimAxisWhereTo
    {
        Forward,
        Right,
        Up
    }
}
