/*
 * Switches the _EMISSION keyword on the material of the first Renderer in this object or its
 * children, following the serialized emi value. Update compares emi with emiOld and calls DoChange
 * on any change, from the inspector or TurnOnOffEmi.
 */
using UnityEngine;

/// <summary>
/// Script que ativa o desactiva la emissibilidad de un objeto.
/// </summary>
public class EmiOnOff : MonoBehaviour
{
    #region Enum
    private enum _EmiOnOff
    {
        On,
        Off
    }     
    #endregion

    #region SerializedField
    [SerializeField]
    private _EmiOnOff emi;
    #endregion

    #region NonSerialized variables
    private _EmiOnOff emiOld;
    private Renderer r;
    #endregion

    void Start()
    {
        r = GetComponentInChildren<Renderer>();

        DoChange();
    }


    void Update()
    {
        if (emiOld != emi)
        {
            DoChange();
        }
    }

    private void DoChange()
    {
        switch (emi)
        {
            case _EmiOnOff.On:
                // Renderer.material gives this renderer its own material instance, so other
                // objects sharing the asset keep their emission state.
                r.material.EnableKeyword("_EMISSION");
                break;

            case _EmiOnOff.Off:
                r.material.DisableKeyword("_EMISSION");
                break;
        }

        emiOld = emi;
    }

    public void TurnOnOffEmi()
    {
        // Only flips emi; the keyword changes on the next Update.
        emi = (emi == _EmiOnOff.On) ? _EmiOnOff.Off : _EmiOnOff.On;
    }
}
