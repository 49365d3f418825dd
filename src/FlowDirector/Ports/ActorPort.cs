using UnityEngine;
using XNode;

namespace FlowDirector.Ports{
  /// <summary>
  /// The object used to select the actors
  /// </summary>
  [System.Serializable]
  public class ActorPort{
    
    /// <summary>
    /// The UID of the actor
    /// </summary>
    public string actorID;
  }
}
