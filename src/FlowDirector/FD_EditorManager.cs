/*
 * Editor-side singleton that loads an internal configuration asset from a fixed asset path and
 * hands out its scene data, editor settings and prefabs. The static constructor creates the shared
 * instance before first use, and Instance() returns it. Query takes the Unity database from that
 * asset and wraps it with a success callback in a QueryInternalData. It then passes this to
 * FD_DBQueries.Run. When the callback fires, the query's runtime type is forwarded to
 * updatabledataHub.UpdateData. Every getter reads through m_flowDirectorInternalDB, so the asset
 * must exist at the path or the getters throw NullReferenceException.
 */
using UnityEngine;
using UnityEditor;
using FlowDirector.FDQuery.Base;

namespace FlowDirector
{
    public class FD_EditorManager
    {
        protected static FD_EditorManager m_instance;

        private FlowDirectorUnityDB m_flowDirectorDB;

        private FlowDirectorInternalDB m_flowDirectorInternalDB;

        public FD_UpdateDataHub updatabledataHub;
        public bool initializing = false;

        static FD_EditorManager()
        {
            if (m_instance == null)
                m_instance = new FD_EditorManager(true);
        }

        /// <summary>
        /// Instance field initializers run before the constructor body, so the location and name
        /// are already set when the constructor builds the path.
        /// </summary>
        private string m_internalDBlocation = "Assets/FlowDirector/Data";
        private string m_internalDBName = "FlowDirector_InternalConfigDB.asset";

        public FD_EditorManager(bool realInit)
        {
            // Loads "Assets/FlowDirector/Data/FlowDirector_InternalConfigDB.asset";
            // LoadAssetAtPath yields null if no asset of this type is there.
            m_flowDirectorInternalDB = AssetDatabase.LoadAssetAtPath<FlowDirectorInternalDB>(m_internalDBlocation + "/" + m_internalDBName);
            updatabledataHub = new FD_UpdateDataHub();
        }




        void Update()
        {

        }

        public static FD_EditorManager Instance()
        {
            if (m_instance != null)
            {
                return m_instance;
            }

            // This fallback instance is returned but not stored in m_instance, so each such call
            // loads the asset again.
            return (new FD_EditorManager(true));
        }

        public SceneDataSO GetAllScenesData()
        {
            return m_flowDirectorInternalDB.AllScenesData;
        }
        
        public static bool Query(FDQueryBase query)
        {
            // A null database only logs an error and returns false, so no query is run.
            var unityDB = Instance().m_flowDirectorInternalDB.FlowDirectorDB;
            if (unityDB == null)
            {
                Debug.LogError("Database not set on flow director internal");
                return false;
            }

            QueryInternalData queryData = new QueryInternalData();
            queryData.db = unityDB;
            // The callback is bound to the shared instance, so every successful query notifies the
            // same hub whichever caller started it.
            queryData.OnQuerySuccessfull = m_instance.UpdatedDataListener;
            return FD_DBQueries.Run(query, queryData);
        }

        private void UpdatedDataListener(FDQueryBase query) {
            updatabledataHub.UpdateData(query.GetType());
        }

        public static GameEditorSettingsDB GameEditorSetting()
        {
            return Instance().m_flowDirectorInternalDB.GameEditorSettingsDB;
        }

        public GameObject GetTriggerFlowPrefab() {
            return m_flowDirectorInternalDB.GameEditorSettingsDB.prefabs.SceneTriggerPuzzlePrefab;
        }

        public GameObject GetVirtualCameraPrefab()
        {
            return m_flowDirectorInternalDB.GameEditorSettingsDB.prefabs.ScenePuzzleVirtualCameraPrefab;
        }

        public GameObject GetClickReceiverPrefab()
        {
            return m_flowDirectorInternalDB.GameEditorSettingsDB.prefabs.ScenePuzzleClickReceiver;
        }
    }
}
