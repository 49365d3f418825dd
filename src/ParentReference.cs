/*
 * Attaches this object to a named bone inside playerRig's hierarchy, matching the bone's position
 * and rotation.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class ParentReference : MonoBehaviour
{
    /// <summary>
    /// Hidden in the Inspector, so other code must assign it before SetParentBone runs.
    /// </summary>
    [HideInInspector]
    public GameObject playerRig;


    public string nameOfBone;

    GameObject parent;
    

    public void SetParentBone()
    {
        
        // The search includes playerRig itself, and the first name match wins.
        Transform [] allChildrenTransform = playerRig.GetComponentsInChildren<Transform>();

        foreach (var childrenWithTransform in allChildrenTransform)                                                                                                                                             
        {                
 
            if (nameOfBone == childrenWithTransform.gameObject.name)                                                                                                                                            
            {

                parent = childrenWithTransform.gameObject;
                 
                // Snapping to the bone's pose before parenting leaves the object at zero offset
                // from the bone, since SetParent keeps the world pose.
                this.transform.position = parent.transform.position;    

                this.transform.rotation = parent.transform.rotation;

                this.transform.SetParent(parent.transform);

                return;

            }

        }

        // Reached only if no transform in the hierarchy has that name; the object then stays
        // unparented.
        Debug.LogError("The bone doesnt exist within the parent!");

       return;

          
}
}
