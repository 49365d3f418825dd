using System;
using System.Collections.Generic;
using FlowDirector.Data;
using static FlowDirectorUnityDB;

/// <summary>
/// Puzzle data between the graphs of a scene and the saved game. Values live in the
/// UserDataManager; this adds the database defaults for data the save does not hold yet and tells
/// each listener about changes to the uids it subscribed to. One per scene entry.
/// </summary>
public class FlowDirectorDataManager
{
    private DataQueryManager m_dataQueryManager;
    private UserDataManager m_userDataManager;

    /// <summary>
    /// Listeners by data uid
    /// </summary>
    private Dictionary<string, List<Action<string, DataValue>>> m_dataListeners = new Dictionary<string, List<Action<string, DataValue>>>();

    public FlowDirectorDataManager(DataQueryManager dataQueryManager, UserDataManager userDataManager)
    {
        m_dataQueryManager = dataQueryManager;
        m_userDataManager = userDataManager;

        // Values already tracked (from a loaded save) are kept; only missing keys get the default.
        // Each default is a copy, so the game never writes into the database asset.
        var puzzleDatas = (Dictionary<string, TableData_PuzzleData>)m_dataQueryManager.RunQuery(DataQueryManager.QueryType.Puzzle_Data_GetAllPuzzleData);
        if (puzzleDatas != null)
        {
            Dictionary<string, DataValue> defaults = new Dictionary<string, DataValue>();
            foreach (var pair in puzzleDatas)
            {
                DataValue dataValue = new DataValue(pair.Value.dataValue);
                dataValue.uid = pair.Key;
                defaults.Add(pair.Key, dataValue);
            }
            m_userDataManager.PuzzleDataTryAddNotTracked(defaults);
        }

        m_userDataManager.OnPuzzleDataChangedEvent += PuzzleDataChanged;
    }

    public void Destroy()
    {
        if (m_userDataManager != null)
        {
            m_userDataManager.OnPuzzleDataChangedEvent -= PuzzleDataChanged;
        }
        m_dataListeners.Clear();
        m_dataQueryManager = null;
        m_userDataManager = null;
    }

    /// <summary>
    /// Null for a uid the game does not track.
    /// </summary>
    public DataValue PuzzleDataGet(string dataUID)
    {
        return m_userDataManager.PuzzleDataGet(dataUID);
    }

    /// <summary>
    /// Stores a copy of the value; the listeners of dataUID hear of it.
    /// </summary>
    public void PuzzleDataUpdate(string dataUID, DataValue data)
    {
        m_userDataManager.PuzzleDataUpdateValue(dataUID, data);
    }

    /// <summary>
    /// The listener is called with (uid, new value) whenever one of dataUIDs changes. A listener
    /// already subscribed to a uid is not added twice.
    /// </summary>
    public void SubscribeDataListener(List<string> dataUIDs, Action<string, DataValue> listener)
    {
        foreach (string dataUID in dataUIDs)
        {
            if (!m_dataListeners.ContainsKey(dataUID))
            {
                m_dataListeners.Add(dataUID, new List<Action<string, DataValue>>());
            }

            if (!m_dataListeners[dataUID].Contains(listener))
            {
                m_dataListeners[dataUID].Add(listener);
            }
        }
    }

    private void PuzzleDataChanged(string dataUID, DataValue data)
    {
        if (!m_dataListeners.ContainsKey(dataUID))
        {
            return;
        }

        // A copy of the list, since a listener may subscribe others while it runs.
        foreach (var listener in new List<Action<string, DataValue>>(m_dataListeners[dataUID]))
        {
            listener(dataUID, data);
        }
    }
}
