/*
 * Asset holding three tuning numbers, creatable from the editor's Create menu.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "TormentedData/PhantasmSettings", fileName = "PhantasmSettingsSO")]
public class PhantasmSettingsSO : ScriptableObject
{
	public int scenesToStart;

	public int scenesToMaxProbability;

	public float startProbability;
}
