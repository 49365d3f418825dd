// Stand-in for Unity's ISerializationCallbackReceiver: called around the stand-in's serialization (clone, defaults, JsonUtility).
namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();

        void OnAfterDeserialize();
    }
}
