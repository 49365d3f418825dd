/*
 * Audio and haptics flow nodes that call game singletons directly instead of sending packets.
 * HighpassMusic maps each of its five inputs to one music looper call: highpass filter on or off,
 * ducking on or off, or initialisation. It has no outputs. StopSFX stops a monolithic sound by id
 * and then continues. VibrationNode triggers a controller rumble with the intensity and duration
 * set on the node.
 */
using UnityEngine;
using XNode;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using FlowDirector.Data;

namespace FlowDirector.Nodes.Gameplay.SFX
{
    public class HighpassMusic : FD_BaseNode
    {
        [Node.Input] public FlowPort InitMusicManager;
        [Node.Input] public FlowPort On;
        [Node.Input] public FlowPort Off;
        [Node.Input] public FlowPort DuckOn;
        [Node.Input] public FlowPort DuckOff;

        protected override void Init()
        {
            base.Init();
        }

        // Return the correct value of an output port when requested
        public override object GetValue(NodePort port)
        {
            // With no output ports, every value request returns null.
            return null;
        }

        // Called when port receives an event
        protected override void EventOnPortReceived(string nodePortName)
        {
            // Every input, including InitMusicManager, is dropped silently when no MusicLooper
            // instance exists, because each case goes through that instance.
            if (!MusicLooper.instance)
                return;
            switch (nodePortName)
            {
                case "On":
                    {
                        MusicLooper.instance.SetHighpassFilter(true);
                        break;
                    }
                case "Off":
                    {
                        MusicLooper.instance.SetHighpassFilter(false);
                        break;
                    }
                case "DuckOn":
                    {
                        MusicLooper.instance.SetMusicDucking(true);
                        break;
                    }
                case "DuckOff":
                    {
                        MusicLooper.instance.SetMusicDucking(false);
                        break;
                    }
                case "InitMusicManager":
                    {
                        MusicLooper.instance.InitMusicManager();
                        break;
                    }
            }
        }
    }

    [NodeTint("#eaf255")]
    public class StopSFX : FD_BaseNode
    {
        public string MonolithicID = "";

        [Node.Input]
        public FlowPort InputEvent;

        [Node.Output(connectionType = ConnectionType.Multiple)]
        public FlowPort OutputEvent;

        protected override void Init()
        {
            base.Init();
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            switch (nodePortName)
            {
                case "InputEvent":
                    {
                        // OutputEvent fires as soon as the stop call returns, in the same event.
                        SFXManagerProxy.Instance.StopMonolithicSFX(MonolithicID);
                        SendEventToNodePort("OutputEvent");
                        break;
                    }
            }
        }
    }

    public class VibrationNode : FD_BaseNode
    {
        /// <summary>
        /// The defaults are intensity 1 and duration 0.1. Both are passed unchanged to
        /// RumbleGeneric on each Activate.
        /// </summary>
        public float intensity = 1f;
        public float duration = 0.1f;

        [Node.Input] public FlowPort Activate;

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
                case "Activate":
                    {
                        RumbleManager.Instance.RumbleGeneric(intensity, duration);
                        break;
                    }
            }
        }
    }
}
