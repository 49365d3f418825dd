// Stand-in for Unity's ScriptableObject: data objects made by CreateInstance (Awake and OnEnable run at once).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type))
            {
                Debug.LogError("CreateInstance: '" + type + "' is not a ScriptableObject type that can be created.");
                return null;
            }
            var so = (ScriptableObject)SerializedFields.NewInstance(type);
            so.Register();
            SerializedFields.FillDefaults(so, true);
            Lifecycle.InitScriptableObject(so);
            return so;
        }
    }
}
