/*
 * Asset holding one material per platform. PlatformMaterialChangerUsingSO reads only defaultMat.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlatformMaterialsSO", menuName = "SceneDataSO/PlatformMaterialsSO")]
public class PlatformsMaterialsSO : ScriptableObject
{
    public Material defaultMat;
    public Material PS4Material;
    public Material PS5Mat;
    public Material SwitchMat;
    public Material XONEMaterial;
    public Material XSXMaterial;
}
