// Stand-in for Odin's SerializedMonoBehaviour/SerializedScriptableObject: plain Unity bases (no Odin serialization here).
namespace Sirenix.OdinInspector
{
    public abstract class SerializedMonoBehaviour : UnityEngine.MonoBehaviour
    {
    }

    public abstract class SerializedScriptableObject : UnityEngine.ScriptableObject
    {
    }
}
