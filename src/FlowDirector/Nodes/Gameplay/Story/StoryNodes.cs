/*
 * Story-progress nodes that read and write narrative data through query packets to the game's
 * UserDataManager. EndingType and SetNarrativeCheckpoint write an integer on flow, and
 * SetNarrativeCheckpoint also exposes the current checkpoint as data. ReadNarrativeCheckpoint
 * first asks whether the current checkpoint is flagged as read and, if so, goes to AlreadyRead.
 * Otherwise it routes to the output for the checkpoint number and then sets the read flag. This
 * check-then-mark order is what separates first and later visits, so it must be kept.
 */
using UnityEngine;
using XNode;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using FlowDirector.Data;

namespace FlowDirector.Nodes.Gameplay.Story
{
    [NodeTint("#6e6e6e")]
    public class EndingType : FD_BaseNode
    {
        /// <summary>
        /// An integer passed unchanged to the game as the ending type.
        /// </summary>
        public int setValue = 0;

        [Node.Input] public FlowPort FlowInput;

        protected override void EventOnPortReceived(string nodePortName)
        {
            switch (nodePortName)
            {
                case "FlowInput":
                    {
                        UserDataManager.GameplayDataOperationInt p = new UserDataManager.GameplayDataOperationInt();
                        p.opType = UserDataManager.GameplayDataOperationInt.DataOperation.SetEndingType;
                        p.setValue = setValue; ;
                        // The write goes through the query call; the node has no flow output, so
                        // the flow ends here.
                        p = (UserDataManager.GameplayDataOperationInt)SendQueryToGame(p);
                        break;
                    }
            }
        }
    }


    [NodeTint("#6e6e6e")]
    public class ReadNarrativeCheckpoint : FD_BaseNode
    {
      
        [Node.Input] public FlowPort FlowInput;
        
        /// <summary>
        /// Conv0 to Conv6 match checkpoint values 0 to 6. AlreadyRead is taken instead when the
        /// read flag is set.
        /// </summary>
        [Node.Output]
        public FlowPort Conv0;
        [Node.Output]
        public FlowPort Conv1;
        [Node.Output]
        public FlowPort Conv2;
        [Node.Output]
        public FlowPort Conv3;
        [Node.Output]
        public FlowPort Conv4;
        [Node.Output]
        public FlowPort Conv5;
        [Node.Output]
        public FlowPort Conv6;
        [Node.Output]
        public FlowPort AlreadyRead;
        
        public override object GetValue(NodePort port)
        {
            
            if (port.fieldName == "getCurrentPoint")
            {
                UserDataManager.GameplayDataOperationInt u = new UserDataManager.GameplayDataOperationInt();
                u.opType = UserDataManager.GameplayDataOperationInt.DataOperation.GetNarrativeCheckpoint;
                u = (UserDataManager.GameplayDataOperationInt)SendQueryToGame(u);

                
                return new DataValue(u.getValue);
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
                        //check if current node already is marked as read
                        UserDataManager.GameplayDataOperation q = new UserDataManager.GameplayDataOperation();
                        q.opType = UserDataManager.GameplayDataOperation.DataOperation.GetReadCurrentNarrativeCheckpoint;
                        q = (UserDataManager.GameplayDataOperation)SendQueryToGame(q);

                        // This check comes first, so a checkpoint already flagged as read never
                        // reaches the Conv outputs.
                        if (q.getValue)
                        {
                            SendEventToNodePort("AlreadyRead");
                        }
                        else
                        {
                            UserDataManager.GameplayDataOperationInt u = new UserDataManager.GameplayDataOperationInt();
                            u.opType = UserDataManager.GameplayDataOperationInt.DataOperation.GetNarrativeCheckpoint;
                            u = (UserDataManager.GameplayDataOperationInt)SendQueryToGame(u);

                            // The separate ifs pick at most one port per value. For example, conv
                            // 4 fires only Conv4, while values outside 0 to 6, such as 7 or -1,
                            // fire no port at all.
                            int conv = u.getValue;
                            Debug.Log("conversation: " + conv);

                            if (conv == 0)
                            {
                                SendEventToNodePort("Conv0");
                            }
                            if (conv == 1)
                            {
                                SendEventToNodePort("Conv1");
                            }
                            if (conv == 2)
                            {
                                SendEventToNodePort("Conv2");
                            }
                            if (conv == 3)
                            {
                                SendEventToNodePort("Conv3");
                            }
                            if (conv == 4)
                            {
                                SendEventToNodePort("Conv4");
                            }
                            if (conv == 5)
                            {
                                SendEventToNodePort("Conv5");
                            }
                            if (conv == 6)
                            {
                                SendEventToNodePort("Conv6");
                            }

                            // The read flag is set only after the chosen port's
                            // SendEventToNodePort returns. It is set even when conv was out of
                            // range and no port fired.
                            UserDataManager.GameplayDataOperation p = new UserDataManager.GameplayDataOperation();
                            p.opType = UserDataManager.GameplayDataOperation.DataOperation.SetReadCurrentNarrativeCheckpoint;
                            p.setValue = true;
                            p = (UserDataManager.GameplayDataOperation)SendQueryToGame(p);
                        }

                        break;
                    }
            }
        }      

    }

    [NodeTint("#6e6e6e")]
    public class SetNarrativeCheckpoint : FD_BaseNode
    {
        /// <summary>
        /// The checkpoint number written on flow. ReadNarrativeCheckpoint has outputs for values 0
        /// to 6 only.
        /// </summary>
        public int setValue = 0;

        [Node.Input] public FlowPort FlowInput;

        [Node.Output]
        public DataValue getCurrentPoint;

        public override object GetValue(NodePort port)
        {
            // Each pull queries the game again rather than returning setValue.
            if (port.fieldName == "getCurrentPoint")
            {
                UserDataManager.GameplayDataOperationInt p = new UserDataManager.GameplayDataOperationInt();
                p.opType = UserDataManager.GameplayDataOperationInt.DataOperation.GetNarrativeCheckpoint;
                p = (UserDataManager.GameplayDataOperationInt)SendQueryToGame(p);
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
                        UserDataManager.GameplayDataOperationInt p = new UserDataManager.GameplayDataOperationInt();
                        p.opType = UserDataManager.GameplayDataOperationInt.DataOperation.SetNarrativeCheckpoint;
                        p.setValue = setValue; ;
                        // Writes through the SetNarrativeCheckpoint operation; with no flow
                        // output, the flow ends after the write.
                        p = (UserDataManager.GameplayDataOperationInt)SendQueryToGame(p);
                        break;
                    }
            }
        }      

    }
}
