/*
 * Output node that sends the game a GetIsPressDemo gameplay data query on every read, whatever the
 * port. It wraps the reply's getValue in a DataValue.
 */
using UnityEngine;
using XNode;
using FlowDirector.Data;

namespace FlowDirector.Nodes.ActorController
{
	public class PressDemoEndingCustom : FlowDirector.Nodes.Internal.FD_BaseNode
	{
		[Output(ShowBackingValue.Never, ConnectionType.Multiple)] public DataValue isPressDemo;

        public override object GetValue(NodePort port)
        {
			UserDataManager.GameplayDataOperation data = new UserDataManager.GameplayDataOperation();
            data.opType = UserDataManager.GameplayDataOperation.DataOperation.GetIsPressDemo;
			// The cast expects the game to answer with the same GameplayDataOperation type.
			var obs = (UserDataManager.GameplayDataOperation)SendQueryToGame(data);
			return new DataValue(obs.getValue);           
        }
    }
}
