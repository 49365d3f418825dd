/*
 * Base for interactuable type handlers: subclasses override lookup and merge, which return null
 * here, and Setup stores the manager they query.
 */
using UnityEngine;

public class InteractuableType : MonoBehaviour
{
    public string TypeID;


    protected InteractuableManager m_interactuableManager;



    public virtual InteractuableManager.Interactuable GetInteractuable(string id)
    {
        return null;
    }

    internal InteractuableManager.Interactuable GenerateInteractuable(string id, object interactuableObject)
    {
        // Wraps the found data with this handler's TypeID and a reference back to this handler.
        return new InteractuableManager.Interactuable { NameID = id, TypeID = this.TypeID, interactuableType = this, InteractuableData = interactuableObject };
    }

    public virtual InteractuableManager.Interactuable MergeInteractuables(string idA, string idB)
    {
        return null;
    }

    public virtual void Setup(InteractuableManager interactuableManager)
    {
        m_interactuableManager = interactuableManager;
    }
}
