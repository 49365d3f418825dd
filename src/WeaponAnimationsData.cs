/*
 * Holds animation clips for each weapon; GetWeapon returns the first entry whose weaponType equals
 * the given name.
 */
using UnityEngine;

public class WeaponAnimationsData : MonoBehaviour
{
    public WeaponData[] weapons;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public WeaponData GetWeapon(string name)
    {
        foreach(WeaponData weapon in weapons)
        {
            if(weapon.weaponType == name)

            {
                return weapon;
            }
        }
        // When nothing matches, it logs an error and returns a default struct whose name and clips
        // are all null.
        Debug.LogError("No weapon found with the name" + name + "!!");
        return default(WeaponData);
    }

    [System.Serializable]
    public struct WeaponData
    {
        public string weaponType;
        public AnimationClip playerAimAnimation;
        public AnimationClip playerShootAnimation;
        public AnimationClip playerReloadAnimation;
    }
}
