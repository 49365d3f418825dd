/*
 * Test panel for loading and unloading three Addressables prefabs: Start builds one
 * AddressableInfo per button, each running a small state machine that loads its prefab on one
 * click, instantiates it at the button's item position and releases it on the next click. Update
 * shows the managed heap size every frame.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Globalization;
using Object = UnityEngine.Object;

public class ItemAddressableCaller : MonoBehaviour
{
    public ButtonItemBehaviour button1, button2, button3;
    
    public string addressablePath = "";
    public string addresable1 = "";
    public string addresable2 = "";
    public string addresable3 = "";

    AddressableInfo addresableInfo1, addresableInfo2, addresableInfo3;

    public TextMeshProUGUI memoryUsageText;

    void Start()
    {
        addresableInfo1 = new AddressableInfo(button1, addresable1, addressablePath);
        addresableInfo2 = new AddressableInfo(button2, addresable2, addressablePath);
        addresableInfo3 = new AddressableInfo(button3, addresable3, addressablePath);
    }

    void Update()
    {
        // Passing true makes GetTotalMemory wait for a collection before reporting the byte count.
        memoryUsageText.text = GC.GetTotalMemory(true).ToString();
        
        addresableInfo1.Update();
        addresableInfo2.Update();
        addresableInfo3.Update();
    }

    void InstantiatePrefab(AsyncOperationHandle<GameObject> operation)
    {
        Debug.Log("instantiate addressable!!!");
    }

    /// <summary>
    /// Per-button record holding the UI texts, the load handle, the spawned instance and the
    /// current state shown on the status text.
    /// </summary>
    private class AddressableInfo
    {
        public enum State
        {
            unloaded,
            loading,
            instanciating,
            loaded,
            unloading,
        }

        public State state;
        public Button button;
        public AsyncOperationHandle<GameObject> handle;
        public string addresablePath;
        public GameObject go;
        public Vector3 position;

        public TextMeshProUGUI loadTimeText, statusText, nameText;

        float initLoadTime;

        public AddressableInfo(ButtonItemBehaviour behaviour, string addresableFile, string groupPath)
        {
            position = behaviour.itemPosition.position;
            loadTimeText = behaviour.loadTimeText;
            statusText = behaviour.stateText;
            button = behaviour.itemButton;
            nameText = behaviour.itemName;
        
            button.onClick.AddListener(DoAction);

            statusText.text = state.ToString();
            nameText.text = addresableFile;
            // Builds the address as group/file/file.prefab, so group Items and file Box give
            // Items/Box/Box.prefab.
            addresablePath = groupPath + "/" + addresableFile + "/" + addresableFile + ".prefab";
            loadTimeText.text = "0";
        }

        public void DoAction()
        {
            // Clicks only act in unloaded and loaded; while loading, instantiating or unloading
            // they are ignored, so a second click cannot start an overlapping load or release.
            switch (state)
            {
                case State.unloaded:
                    // The start time is taken first so CompletedLoaded can report the elapsed load
                    // time in seconds.
                    initLoadTime = Time.time;
                    handle = Addressables.LoadAssetAsync<GameObject>(addresablePath);
                    handle.CompletedTypeless += CompletedLoaded;
                    SetState(State.loading);
                    break;
                case State.loaded:
                    // The instance is destroyed before the handle is released, and the state stays
                    // loaded until the handle's Destroyed callback sets it back to unloaded.
                    Object.DestroyImmediate(go);
                    go = null;
                    handle.Destroyed += CompletedUnloaded;
                    Addressables.Release(handle);
                    break;
                case State.loading:
                case State.instanciating:
                case State.unloading:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        void CompletedLoaded(AsyncOperationHandle obj)
        {
            loadTimeText.text = (Time.time - initLoadTime).ToString(CultureInfo.InvariantCulture);
            SetState(State.instanciating);
            // The instance is placed at the position captured from the button's item transform at
            // construction, with no rotation.
            go = Object.Instantiate((GameObject)obj.Result, position, Quaternion.identity);
            SetState(State.loaded);
        
        }
    
        void CompletedUnloaded(AsyncOperationHandle obj)
        {
            SetState(State.unloaded);
        }

        void SetState(State stateToSet)
        {
            state = stateToSet;
            statusText.text = state.ToString();
        }

        public void Update()
        {
            
        }
    }
}
