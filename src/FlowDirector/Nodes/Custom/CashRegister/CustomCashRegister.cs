/*
 * A flow-graph node for a keypad with a secret code. Each button input port adds its digits to a
 * running entry and tells the external register actor the entry so far. When the entry matches the
 * four-character combination, it raises OnComplete. A wrong or overlong entry clears it and raises
 * OnWrong, and the Dot button clears it directly. The last pressed key's index is offered on the
 * ExtraData output through GetValue.
 */
using System;
using System.Collections.Generic;
using FlowDirector.Data;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.Custom.CashRegister
{
	[NodeTint("#000000")]
	public class CustomCashRegister : FD_BaseNode
	{
		[Input(typeConstraint = TypeConstraint.None, connectionType = ConnectionType.Multiple)]
		public ActorPort actor;
		
		[Input(typeConstraint = TypeConstraint.None, connectionType = ConnectionType.Multiple)]
		public ActorPort objectActor;
		
		
		[Input(typeConstraint = TypeConstraint.None, connectionType = ConnectionType.Multiple)]
		public FlowPort Button0;
		
		[Input(typeConstraint = TypeConstraint.None, connectionType = ConnectionType.Multiple)]
		public FlowPort Button00;
		
		[Input(typeConstraint = TypeConstraint.None, connectionType = ConnectionType.Multiple)]
		public FlowPort ButtonDot;
		
		
		[Input(typeConstraint = TypeConstraint.None, connectionType = ConnectionType.Multiple)]
		public FlowPort Button1;

		[Input(typeConstraint = TypeConstraint.None, connectionType = ConnectionType.Multiple)]
		public FlowPort Button2;

		[Input(typeConstraint = TypeConstraint.None, connectionType = ConnectionType.Multiple)]
		public FlowPort Button3;

		[Input(typeConstraint = TypeConstraint.None, connectionType = ConnectionType.Multiple)]
		public FlowPort Button4;

		[Input(typeConstraint = TypeConstraint.None, connectionType = ConnectionType.Multiple)]
		public FlowPort Button5;

		[Input(typeConstraint = TypeConstraint.None, connectionType = ConnectionType.Multiple)]
		public FlowPort Button6;

		[Input(typeConstraint = TypeConstraint.None, connectionType = ConnectionType.Multiple)]
		public FlowPort Button7;

		[Input(typeConstraint = TypeConstraint.None, connectionType = ConnectionType.Multiple)]
		public FlowPort Button8;

		[Input(typeConstraint = TypeConstraint.None, connectionType = ConnectionType.Multiple)]
		public FlowPort Button9;
		
		[Output(connectionType = ConnectionType.Multiple)] public FlowPort OnComplete;
		[Output(connectionType = ConnectionType.Multiple)] public FlowPort OnWrong;
		[Output(connectionType = ConnectionType.Multiple)] public FlowPort OnButtonPress;
		[Output(connectionType = ConnectionType.Multiple)] public DataValue ExtraData;

		

		/// <summary>
		/// The target code. A match needs exactly four characters, because AddNumber compares only
		/// at length 4.
		/// </summary>
		public string combination;
		
		/// <summary>
		/// The entry in progress is not serialized, so it is not saved with the graph.
		/// </summary>
		[NonSerialized]
		private string currentComb;

		private string extraData;
		
		/// <summary>
		/// Maps each button port name to the index reported on ExtraData. For example, Button7
		/// reports "9".
		/// </summary>
		Dictionary<string,int> keysData = new Dictionary<string,int>
		{
			{ "Button0", 0},
			{ "Button00",1 },
			{ "ButtonDot",2},
			{ "Button1",3 },
			{ "Button2",4 },
			{ "Button3",5 },
			{ "Button4",6 },
			{ "Button5",7 },
			{ "Button6",8 },
			{ "Button7",9 },
			{ "Button8",10 },
			{ "Button9",11 }
		};
		
		protected override void Init ()
		{
			base.Init();
		}
		// Return the correct value of an output port when requested
		public override object GetValue(NodePort port)
		{
			// ExtraData has a value only after a button press. Every other port returns null.
			if (!string.IsNullOrEmpty(this.extraData) && string.Equals(port.fieldName, nameof(this.ExtraData))){
				return new DataValue(this.extraData);
			}
			
			return null;
		}
		
		protected override void EventOnPortReceived(string nodePortName)
		{
			// Any port whose name contains "Button" is treated as a key press. The name must also
			// be a keysData key, or the lookup below throws.
			if (nodePortName.Contains("Button"))
			{
				
				ActorPort registerActor = GetInputValue<ActorPort>("actor");
				ActorPort objectActor = GetInputValue<ActorPort>("objectActor");
				if (registerActor == null)
				{
					Debug.LogWarning("CustomCashRegister: no actor connected to the actor input.");
					return;
				}

				extraData = $"{keysData[nodePortName]}";
				
				
				// Dot clears the entry and sends the empty combination to the actor. OnWrong is
				// not raised.
				if (nodePortName.Contains("Dot"))
				{
					CashRegisterPacket packetReset = new CashRegisterPacket();
					currentComb = "";
					packetReset.combination = currentComb;
					SendEventToNodePort("OnButtonPress");
					SendEventToExternalActor(registerActor.actorID, packetReset);
					return;
				}
				
				
				CashRegisterPacket packet = new CashRegisterPacket();
				// Splitting on 'n' takes the text after "Button". "Button7" gives "7", and
				// "Button00" adds two zeros at once.
				if (AddNumber(nodePortName.Split('n')[1]))
				{
					// After a match, currentComb is left at four characters. The next press pushes
					// it past four, clears it, and so raises OnWrong.
					packet.combination = this.combination;
					SendEventToExternalActor(registerActor.actorID, packet);
					SendEventToNodePort("OnComplete");
				}
				else
				{
					packet.combination = currentComb;
					SendEventToNodePort("OnButtonPress");
					SendEventToExternalActor(registerActor.actorID, packet);
					
					// An empty entry after a press means it was just cleared. For example, with
					// combination "1234", entering 1,2,3,5 clears it, and "123" followed by 00
					// gives "12300", which also clears it.
					if(currentComb.Length == 0)
						SendEventToNodePort("OnWrong");
				}
			}
		}

		private bool AddNumber(string number)
		{
			this.currentComb += number;
			
			// Past four characters the whole entry is dropped, including the digits just added.
			if (currentComb.Length > 4)
				this.currentComb = "";
			
			if (currentComb.Length == 4)
			{
				if (currentComb == combination)
					return true;
				else
				{
					// A full-length mismatch is thrown away, so the next press starts a new entry.
					currentComb = "";
				}
			}
			
			return false;
		}
		
		public class CashRegisterPacket
		{
			public String combination;
		}
	}
}
