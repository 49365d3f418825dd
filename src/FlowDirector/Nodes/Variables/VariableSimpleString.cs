using FlowDirector.Data;

using XNode;
using FlowDirector.Graph;
using FlowDirector.Nodes.Internal;

namespace FlowDirector.Nodes.Variables{
  
  /// <summary>
  /// Constant string source; makes a new DataValue on each read.
  /// </summary>
  [Node.NodeTint("#b0ffc0")]
  public class VariableSimpleString : FD_BaseNode { 
    public string Value;
    
    //its an output because we wont want someone to set us information
    //only get it , and we dont need an event because is assumed its static information
    [Node.Output(ShowBackingValue.Never,dynamicPortList = false)]
    public DataValue get;
    
    protected override void Init(){
      base.Init();
    }
    public override object GetValue(NodePort port){
      if(string.Equals(port.fieldName, "get")){
        DataValue toReturn =new DataValue(){type = DataType.STRING};
        toReturn.Set(Value);
        return toReturn;
      }
      return null;
    }
  }
}
