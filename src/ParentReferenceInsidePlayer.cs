/*
 * On Awake, treats the direct parent as the rig and reparents this object to the first transform
 * in it named nameOfBone.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class ParentReferenceInsidePlayer : MonoBehaviour
{
    [HideInInspector]
    public GameObject playerRig;


    public string nameOfBone;

    GameObject parent;

    private void Awake()
    {
        // Requires a parent at Awake, and the search also covers this object and its siblings.
        playerRig = gameObject.transform.parent.gameObject;
        SetParentBone();
    }


    public void SetParentBone()
    {

        Transform[] allChildrenTransform = playerRig.GetComponentsInChildren<Transform>();

        foreach (var childrenWithTransform in allChildrenTransform)
        {

            if (nameOfBone == childrenWithTransform.gameObject.name)
            {

                parent = childrenWithTransform.gameObject;


                // There is no snapping, so the object keeps its world pose and its current offset
                // from the bone.
                this.transform.SetParent(parent.transform);


                return;

            }

        }

        Debug.LogError("The bone doesnt exist within the parent!");

        return;


    }


}
