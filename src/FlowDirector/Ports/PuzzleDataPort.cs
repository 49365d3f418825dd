/*
 * Serializable value passed between nodes that names a puzzle data entry by its UID.
 */
using FlowDirector.Nodes.Variables;
using UnityEngine;

namespace FlowDirector.Ports{
  [System.Serializable]
  public class PuzzleDataPort{
    public string dataUID;
  }
}
