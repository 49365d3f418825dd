/*
 * Holds a scene's cinematic data and finds an entry by CinematicIDName with a logged linear scan;
 * the first match wins and null means no match.
 */
using UnityEngine;


public class SceneCinematicRefs : MonoBehaviour
{
    [SerializeField] public SceneCinematicData[] sceneCinematics;

    public SceneCinematicData GetCinematicData(string cinematicId)
    {
        Debug.Log("search cinematic...");

        foreach (SceneCinematicData sCinematic in sceneCinematics)
        {

            Debug.Log("cinematic: " + sCinematic.CinematicIDName);
            if (sCinematic.CinematicIDName == cinematicId)
            {
                return sCinematic;
            }
        }

        return null;
    }

    public SceneCinematicData[] GetAllSceneCinematics()
    {
        return sceneCinematics;
    }
}
