/*
 * Pairs a step name with an action that is handed a bool callback, through which it can report
 * when and whether the step finished.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using System;

namespace Abstract.SequentialLoad
{
   public class SeqAction
   {
      public string Name;
      public Action<Action<bool>> ActionToPerform;

      public SeqAction(string name, Action<Action<bool>> actionToPerform)
      {
         Name = name;
         ActionToPerform = actionToPerform;
      }
   }
}
