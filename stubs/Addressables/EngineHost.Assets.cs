// Stand-in host part for Addressables: the host registers the assets (placeholders) that the game loads by address.
using UnityEngine.AddressableAssets;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        public static void RegisterAsset(string address, Object asset)
        {
            Addressables.Register(address, asset);
        }
    }
}
