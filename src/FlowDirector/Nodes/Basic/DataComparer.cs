/*
 * Compares two DataValues when TriggeringEvent fires and routes the flow to TrueFlow or FalseFlow.
 * A missing input or a type mismatch always goes false; otherwise the values are compared by their
 * shared type. This node exposes no computed output, so GetValue returns null.
 */
using FlowDirector.Data;

using FlowDirector.Graph;
using FlowDirector.Nodes.Internal;

using XNode;

namespace FlowDirector.Nodes.Basic{

  
  [Node.NodeTint("#ff9ee2")]
  public class DataComparer : FD_BaseNode { 
 

    // Inputs
    [Input(ShowBackingValue.Unconnected, dynamicPortList = false)] 
    public DataValue FirstData;
    
    
    // Inputs
    [Input(ShowBackingValue.Unconnected, dynamicPortList = false)] 
    public DataValue SecondData;
    
    [Input(ShowBackingValue.Unconnected)] 
    public FlowPort TriggeringEvent;
    // Outputs

    [Output]
    public FlowPort TrueFlow;
    [Output]
    public FlowPort FalseFlow;


    // Use this for initialization
    protected override void Init(){
      base.Init();
    }
    
    //doesnt return anything
    public override object GetValue(NodePort port){
      return null;
    }

    protected override void EventOnPortReceived(string nodePortName){


      switch (nodePortName)  {
        
        case "TriggeringEvent":
          

          DataValue firstdata = GetInputValue<DataValue>("FirstData");
          DataValue seconddata = GetInputValue<DataValue>("SecondData");
          
          // A missing input ends the event here after taking the false branch.
          if (firstdata == null || seconddata == null){
            SendEventToNodePort("FalseFlow");
            return;
          }


          // Values of different types are never equal, so an INT 1 and a FLOAT 1 go to FalseFlow.
          bool compareBothVariableTypes = firstdata.type == seconddata.type;
          bool equals = false;
          
          if (compareBothVariableTypes){

            // A type not listed in these cases leaves equals at false, so such values always take
            // FalseFlow.
            switch (firstdata.type)
            {
              case DataType.INT:
                equals = firstdata.Get<int>() == seconddata.Get<int>();
                break;
              
              case DataType.BOOL:
                equals = firstdata.Get<bool>() == seconddata.Get<bool>();
                break;
              
              
              case DataType.FLOAT:
                equals = firstdata.Get<float>() == seconddata.Get<float>();
                break;
              case DataType.STRING:
                // string.Equals compares ordinally and treats two null strings as equal.
                equals = string.Equals(firstdata.Get<string>(),seconddata.Get<string>());
                break;
            }

            if (equals)
            {
              SendEventToNodePort("TrueFlow");
            }
            else
            {
              SendEventToNodePort("FalseFlow");
            }
            
          }
          else{
            SendEventToNodePort("FalseFlow");
          }
          

          
          break;
      }
    }
  }
}
