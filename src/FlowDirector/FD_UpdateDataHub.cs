using System.Collections.Generic;
using System;

namespace FlowDirector{    
    /// <summary>
    /// Maps a query type to the data sources that want a refresh when data of that type changes.
    /// </summary>
    public class FD_UpdateDataHub
    {

        Dictionary<Type, List<DataSource>> dataListeners = new Dictionary<Type, List<DataSource>>();
      
      /// <summary>
      /// When a datasource is gonna listen the changes of other one
      /// </summary>
      /// <param name="queryType"></param>
      /// <param name="dataSource"></param>
      public void ListenToQuery(Type queryType,DataSource dataSource) {
        if (!dataListeners.ContainsKey(queryType)){
          dataListeners.Add(queryType,new List<DataSource>());
        }
        
        // Guards against a key that exists with a null list, which Add alone would not repair.
        if (dataListeners[queryType] == null){
          dataListeners[queryType] = new List<DataSource>();
        }
        
        dataListeners[queryType].Add(dataSource);
      }
      
      /// <summary>
      ///     when a datasource is destroyed , and wants to clear everything that someones use it
      /// </summary>
      /// <param name="queryType"></param>
      /// <param name="dataSource"></param>
      public void RemoveDataSources(Type queryType,DataSource dataSource){
        if (dataListeners.ContainsKey(queryType)){
          dataListeners[queryType].Remove(dataSource);
        }
      }
      

      /// <summary>
      /// Forces an update to everyone that listen to this kind of type
      /// </summary>
      /// <param name="dataType"></param>
      public void UpdateData(Type dataType){
        // Listeners must not register or unregister from inside TriggerSelfUpdate, since changing
        // the dictionary or a list during this loop throws.
        foreach (System.Collections.Generic.KeyValuePair<Type,List<DataSource>> keyValue in dataListeners){
          if(dataType.IsAssignableFrom(keyValue.Key)){
            foreach (DataSource dataSource in keyValue.Value){
              dataSource.TriggerSelfUpdate();
              }
              }
        }
      }
    }
}
