using System;
using System.Collections.Generic;

namespace FlowDirector{
    /// <summary>
    /// Node in a change graph: each source knows which sources it reads and which sources read it,
    /// and pushes updates to its watchers.
    /// </summary>
    public class DataSource
    {
      private List<DataSource> sourcesUsed = new List<DataSource>();
      
      private List<DataSource> sourcesWatchingThisData = new List<DataSource>();
      

      //indicates if itself has logic binded with source , how to know when to update/send events to other
      protected bool isSelfBinded = false;
      
      //if this varibale has the logic binded to manage auto updating by itself , this event is called
      public Action OnDataChanged;
      
      /// <summary>
      /// Starts true so the first CheckChange after creation reports a change.
      /// </summary>
      private bool isDataChanged = true;

      private void BindSourceWatcher(DataSource dataSourceWatcher){
        if (sourcesWatchingThisData == null){
          sourcesWatchingThisData = new List<DataSource>();
        }
        
        sourcesWatchingThisData.Add(dataSourceWatcher);
      }
      
      /// <summary>
      /// Watchers receive the object that changed, not this source, so an update keeps its origin
      /// as it passes along.
      /// </summary>
      protected void InformDataUpdate(DataSource objectUpdated){
        
        if (isSelfBinded){
          isDataChanged = true;
          OnDataChanged?.Invoke();
        }
        
        // Cycles among watchers are not guarded against and would recurse without end.
        foreach (DataSource dataSource in sourcesWatchingThisData){
          dataSource.UpdateBindedSource(objectUpdated);
        }
      }
      
      //if this source is watching other
      protected void ListenSource(DataSource sourceToListen,DataSource thisDatasource){
        sourcesUsed.Add(sourceToListen);
        sourceToListen.BindSourceWatcher(thisDatasource);
        UpdateBindedSource(sourceToListen);
      }
      
      private void UpdateBindedSource(DataSource dataSourceUpdated){
        isDataChanged = true;
        OnBindedSourceInformUpdate(dataSourceUpdated);
        OnDataChanged?.Invoke();
        
      }
      
      /// <summary>
      /// Reading the flag clears it, so only the first caller after a change sees true.
      /// </summary>
      public bool CheckChange(){
        if (isDataChanged){
          isDataChanged = false;
          return true;
        }
        return false;
      }
      
      /// <summary>
      /// Passes null as the changed source, so overrides of OnBindedSourceInformUpdate must accept
      /// null.
      /// </summary>
      public void TriggerSelfUpdate(){
        UpdateBindedSource(null);
      }
      /// <summary>
      /// A method that should be overwritten , when one of the sources its binded here has changed
      /// </summary>
      /// <param name="dataSourceUpdated"></param>
      protected virtual void OnBindedSourceInformUpdate(DataSource dataSourceUpdated){
        
      }

      /// <summary>
      /// Compares by enumeration order, so two dictionaries holding the same pairs in a different
      /// order can compare as different; two empty ones are equal.
      /// </summary>
      protected bool EqualsStringDict(Dictionary<string,string> dictA,Dictionary<string,string> dictB){
        if (dictA.Count == dictB.Count){
          if (dictA.Count == 0) return true;
          string[] keysA = new string[dictA.Count];
          dictA.Keys.CopyTo(keysA,0);
          string[] valuesA = new string[dictA.Count];
          dictA.Values.CopyTo(valuesA,0);
          
          string[] keysB = new string[dictB.Count];
          dictB.Keys.CopyTo(keysB,0);
          string[] valuesB = new string[dictB.Count];
          dictB.Values.CopyTo(valuesB,0);
          
          bool differnt = false;
          
          for (int i = 0; i < dictA.Count; i++){
            if (!String.Equals(keysA[i],keysB[i]) || !string.Equals(valuesA[i],valuesB[i]) ){
              differnt = true;
            }
          }

          if (differnt){
            return false;
          } else{
            return true;
          }


        }else{
          return false;
        }
        
      }
    }
}
