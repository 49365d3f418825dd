// Stand-in for Unity Addressables: assets are looked up by address in a registry the host fills; loads finish on the next frame.
using System.Collections.Generic;
using UnityEngine.AddressableAssets.ResourceLocators;
using UnityEngine.ResourceManagement;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets.ResourceLocators
{
    public interface IResourceLocator
    {
    }

    // The registry of addresses, as the catalogue that initialisation loads.
    internal sealed class AddressRegistry : IResourceLocator
    {
    }
}

namespace UnityEngine.ResourceManagement
{
    public class ResourceManager
    {
        public void Release(AsyncOperationHandle handle)
        {
            if (handle.Valid)
            {
                handle.m_Operation.Release();
            }
        }
    }
}

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        private static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
        private static readonly ResourceManager s_ResourceManager = new ResourceManager();
        private static bool s_Hooked;

        public static ResourceManager ResourceManager
        {
            get { return s_ResourceManager; }
        }

        internal static void Register(string address, Object asset)
        {
            if (!s_Hooked)
            {
                s_Hooked = true;
                PlayerLoopHooks.Reset += () => s_Assets.Clear();
            }
            s_Assets[address] = asset;
        }

        public static AsyncOperationHandle<IResourceLocator> InitializeAsync()
        {
            return new AsyncOperationHandle<IResourceLocator>(new AssetOperation("InitializationOperation", () => new AddressRegistry()));
        }

        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            string address = key as string;
            return new AsyncOperationHandle<TObject>(new AssetOperation(address, () =>
            {
                Object asset;
                if (address != null && s_Assets.TryGetValue(address, out asset) && asset is TObject)
                {
                    return asset;
                }
                // An unknown address only logs here, and the load still completes, with a null
                // result; in Addressables the operation fails with an InvalidKeyException as its
                // exception.
                Debug.LogError("InvalidKeyException: No Location found for Key=" + key + " of Type=" + typeof(TObject).Name);
                return null;
            }));
        }

        public static void Release<TObject>(AsyncOperationHandle<TObject> handle)
        {
            s_ResourceManager.Release(handle);
        }
    }
}
