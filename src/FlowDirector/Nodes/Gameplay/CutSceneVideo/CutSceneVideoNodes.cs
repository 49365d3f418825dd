/*
 * Two flow nodes that connect the node graph to cinematic presentation. CutSceneVideo sends the
 * game a play request carrying its VideoID when TriggerVideo receives flow. It continues through
 * VideoReady only after the game sends back a CinematicVideo object, so the output fires on the
 * reply, not on sending. SetCinematicBarsNode switches the black bars through a static call, on at
 * Entry and off at Exit, and has no output port.
 */
using UnityEngine;
using XNode;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using FlowDirector.Data;
using UnityEngine.Playables;

namespace FlowDirector.Nodes.Gameplay.CutSceneVideo
{
    public class CutSceneVideo : FD_BaseNode
    {
        public string VideoID;

        [Node.Input] public FlowPort TriggerVideo;

        [Node.Output(connectionType = ConnectionType.Multiple)]
        public FlowPort VideoReady;

        protected override void Init()
        {
            base.Init();
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            if (string.Equals(nodePortName, "TriggerVideo"))
            {
                
                CutSceneManager.CinematicVideo p = new CutSceneManager.CinematicVideo();
                p.playBackOption = CutSceneManager.CinematicVideo.PlayBackOption.Play;
                p.videoID = VideoID;
                SendEventToGame(p);
            }
        }

        public override void EventReceivedFromGame(object o)
        {
            // The reply is matched by type only, not by videoID, so any CinematicVideo object
            // coming back continues this node.
            if(o is CutSceneManager.CinematicVideo)
            {
               
                
                SendEventToNodePort("VideoReady");
            }
        }
    }

    public class SetCinematicBarsNode : FD_BaseNode
    {
        [Node.Input] public FlowPort Entry;
        [Node.Input] public FlowPort Exit;

        protected override void EventOnPortReceived(string nodePortName)
        {
            switch (nodePortName)
            {
                case "Entry":
                    {
                        LoadingCurtainsManager.SetCinematicBlackBars(true);
                        break;
                    }
                case "Exit":
                    {
                        LoadingCurtainsManager.SetCinematicBlackBars(false);
                        break;
                    }
            }
        }
    }


}
