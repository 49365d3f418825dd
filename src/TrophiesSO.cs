/*
 * A ScriptableObject asset that maps each trophy enum value to a name string, with one dictionary
 * each for PC, PS5 and Xbox. It derives from the Odin SerializedScriptableObject, which lets these
 * Dictionary fields be serialized and edited in the inspector. GetTrophyName reads only the PC
 * dictionary.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;

[CreateAssetMenu(fileName = "TrophiesSO", menuName = "SceneDataSO/TrophiesSO")]
public class TrophiesSO : SerializedScriptableObject
{
    /// <summary>
    /// Each member's value comes from its explicit number, not its position: TORMENTED_SOULS is 0
    /// even though it is listed after 26. Renumbering a member changes what stored data and the
    /// dictionaries refer to.
    /// </summary>
    public enum TrophyDefinition
    {
        SISTERS_TROPHY = 1,
        NOSTALGIA_TROPHY = 2,
        EXORCISM_TROPHY = 3,
        SURVIVOR_TROPHY = 4,
        LOVE_TROPHY = 5,
        DEDICATION_TROPHY = 6,
        REDEMPTION_TROPHY = 7,
        SUFFERING_TROPHY = 8,
        UNTOUCHABLE_TROPHY = 9,
        DEATH_TROPHY = 10,
        JOURNEY_TROPHY = 11,
        MASTER_KEY_TROPHY = 12,
        KILLER_TROPHY = 13,
        ESCAPE_TROPHY = 14,
        LOOP_TROPHY = 15,
        ANXIETY_TROPHY = 16,
        CRUCIFIXION_TROPHY = 17,
        AMNESIA_TROPHY = 18,
        REGISTRY_TROPHY = 19,
        GUNSMITH_TROPHY = 20,
        RELIEF_TROPHY = 21,
        REMORSE_TROPHY = 22,
        ELECTRICITY_TROPHY = 23,
        REMEMBRANCE_TROPHY = 24,
        SACRIFICE_TROPHY = 25,
        MIND_TROPHY = 26,
        TORMENTED_SOULS = 0,
        SURGERY_TROPHY = 27,
        WATER_TROPHY = 28,
        FRUSTRATION_TROPHY = 29,
        OBSESSION_TROPHY = 30,
        SERIAL_KILLER_TROPHY = 31,
    }

    /// <summary>
    /// FormerlySerializedAs makes data saved under the old field name "trophies" load into
    /// trophiesPC.
    /// </summary>
    [BoxGroup("Trophies")] [FormerlySerializedAs("trophies")]
    public Dictionary<TrophyDefinition, string> trophiesPC = new Dictionary<TrophyDefinition, string>();

    public Dictionary<TrophyDefinition, string> trophiesPS5 = new Dictionary<TrophyDefinition, string>();
    public Dictionary<TrophyDefinition, string> trophiesXBOX = new Dictionary<TrophyDefinition, string>();

    /// <summary>
    /// Returns the trophiesPC entry for the trophy. For a key that is absent, it logs an error and
    /// returns null, so callers must handle null.
    /// </summary>
    public string GetTrophyName(TrophyDefinition trophy)
    {
        var currentPlatform = trophiesPC;

        if (currentPlatform.ContainsKey(trophy))
            return currentPlatform[trophy];
        else
        {
            Debug.LogError("Value for " + trophy + " not found in Dict!!!");
            return null;
        }
    }
}
