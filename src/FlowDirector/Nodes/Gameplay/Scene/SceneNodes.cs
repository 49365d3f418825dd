/*
 * Scene-level flow nodes. CheckCurrentScene and GetCurrentScene read the active scene's name from
 * Unity's SceneManager; the first branches on it and the second exposes it as data. FogEnabler
 * writes Unity's global fog switch. SetGlobalLights, SetNewGamePlus and SetPhantasmState share one
 * pattern built on a GameplayDataOperation packet. Flow into FlowInput sends a Set operation
 * carrying setValue, and pulling getState sends the matching Get operation and wraps the returned
 * getValue. Reads query the game on every pull rather than caching.
 */
using UnityEngine;
using XNode;
using UnityEngine.SceneManagement;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using FlowDirector.Data;


namespace FlowDirector.Nodes.Gameplay.Scene
{
    [NodeTint("#6e6e6e")]
    public class CheckCurrentScene : FD_BaseNode
    {
        [Node.Input] public FlowPort FlowInput;
        [Node.Output]
        public FlowPort TrueFlow;
        [Node.Output]
        public FlowPort FalseFlow;
        public string SceneName;

        protected override void Init()
        {
            base.Init();
        }

        // Return the correct value of an output port when requested
        public override object GetValue(NodePort port)
        {
            return null;
        }

        // Called when port receives an event
        protected override void EventOnPortReceived(string nodePortName)
        {
            switch (nodePortName)
            {
                case "FlowInput":
                    {
                        string name = SceneManager.GetActiveScene().name;
                        // This is an exact, case-sensitive comparison of the name only. For
                        // example, with SceneName "Level1" and an active scene named "level1",
                        // flow goes to FalseFlow.
                        if (SceneName == name)
                        {
                            SendEventToNodePort("TrueFlow");
                        }
                        else
                        {
                            SendEventToNodePort("FalseFlow");
                        }
                        break;
                    }
            }
        }
    }

    

    public class FogEnabler : FD_BaseNode
    {
        [Node.Input] public FlowPort SetFog;
        public bool value = false;

        [Node.Output]
        public FlowPort OnFogSet;


        protected override void EventOnPortReceived(string nodePortName)
        {
            if (string.Equals(nodePortName, "SetFog"))
            {
                // Writes Unity's render setting directly, then continues through OnFogSet within
                // the same call.
                RenderSettings.fog = value;
                SendEventToNodePort("OnFogSet");
            }
        }
    }

    [NodeTint("#6e6e6e")]
    public class GetCurrentScene: FD_BaseNode
    {

        [Node.Output]
        public DataValue Get;

        protected override void Init()
        {
            base.Init();
        }


        public override object GetValue(NodePort port)
        {
            if (port.fieldName == "Get")
            {
                // A new DataValue holding the active scene name is created on each pull.
                return new DataValue(SceneManager.GetActiveScene().name);
            }

            return null;
        }
    }

    [NodeTint("#6e6e6e")]
    public class SetGlobalLights : FD_BaseNode
    {
        [Node.Input] public FlowPort FlowInput;

        public bool setValue = false;

        [Node.Output]
        public DataValue getState;

        public override object GetValue(NodePort port)
        {
            if (port.fieldName == "getState")
            {
                // The returned object is cast back to the packet type, and its getValue becomes
                // the port's data.
                UserDataManager.GameplayDataOperation p = new UserDataManager.GameplayDataOperation();
                p.opType = UserDataManager.GameplayDataOperation.DataOperation.GetLights;
                p = (UserDataManager.GameplayDataOperation)SendQueryToGame(p);
                return new DataValue(p.getValue);
            }

            return null;
        }

        protected override void Init()
        {
            base.Init();
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            switch (nodePortName)
            {
                case "FlowInput":
                    {
                        UserDataManager.GameplayDataOperation p = new UserDataManager.GameplayDataOperation();
                        p.opType = UserDataManager.GameplayDataOperation.DataOperation.SetLights;
                        p.setValue = setValue; ;
                        // SetLights goes through the same query call as the read. The node has no
                        // flow output, so the flow ends after this write.
                        p = (UserDataManager.GameplayDataOperation)SendQueryToGame(p);
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Follows the SetGlobalLights pattern, using the GetNewGamePlus and SetNewGamePlus operations.
    /// </summary>
    [NodeTint("#6e6e6e")]
    public class SetNewGamePlus : FD_BaseNode
    {
        [Node.Input] public FlowPort FlowInput;

        public bool setValue = false;

        [Node.Output]
        public DataValue getState;

        public override object GetValue(NodePort port)
        {
            if (port.fieldName == "getState")
            {
                UserDataManager.GameplayDataOperation p = new UserDataManager.GameplayDataOperation();
                p.opType = UserDataManager.GameplayDataOperation.DataOperation.GetNewGamePlus;
                p = (UserDataManager.GameplayDataOperation)SendQueryToGame(p);
                return new DataValue(p.getValue);
            }

            return null;
        }

        protected override void Init()
        {
            base.Init();
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            switch (nodePortName)
            {
                case "FlowInput":
                    {
                        UserDataManager.GameplayDataOperation p = new UserDataManager.GameplayDataOperation();
                        p.opType = UserDataManager.GameplayDataOperation.DataOperation.SetNewGamePlus;
                        p.setValue = setValue; ;
                        p = (UserDataManager.GameplayDataOperation)SendQueryToGame(p);
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Follows the SetGlobalLights pattern, using the GetPhantasm and SetPhantasm operations.
    /// </summary>
    [NodeTint("#6e6e6e")]
    public class SetPhantasmState : FD_BaseNode
    {
        [Node.Input] public FlowPort FlowInput;

        public bool setValue = false;

        [Node.Output]
        public DataValue getState;

        public override object GetValue(NodePort port)
        {
            if (port.fieldName == "getState")
            {
                UserDataManager.GameplayDataOperation p = new UserDataManager.GameplayDataOperation();
                p.opType = UserDataManager.GameplayDataOperation.DataOperation.GetPhantasm;
                p = (UserDataManager.GameplayDataOperation)SendQueryToGame(p);
                return new DataValue(p.getValue);
            }

            return null;
        }

        protected override void Init()
        {
            base.Init();
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            switch (nodePortName)
            {
                case "FlowInput":
                    {
                        UserDataManager.GameplayDataOperation p = new UserDataManager.GameplayDataOperation();
                        p.opType = UserDataManager.GameplayDataOperation.DataOperation.SetPhantasm;
                        p.setValue = setValue; ;
                        p = (UserDataManager.GameplayDataOperation)SendQueryToGame(p);
                        break;
                    }
            }
        }
    }
}
