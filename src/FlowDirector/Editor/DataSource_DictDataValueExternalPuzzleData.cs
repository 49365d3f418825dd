/*
 * Builds, from the puzzle data table source, a map from data uid to DataValue that holds only rows
 * belonging to puzzles other than the connector's puzzleID. The constructor subscribes to the
 * table source. Each update then rebuilds the map from scratch, swaps it in and notifies this
 * source's own listeners. GetData returns a copy.
 */
using FlowDirector.Data;
using FlowDirector.Graph;
using static FlowDirectorUnityDB;
using System;
using System.Collections.Generic;
using UnityEngine;
using XNode;

namespace FlowDirector.Editor
{
    public class DataSource_DictDataValueExternalPuzzleData : DataSource
    {
        private Dictionary<string, FlowDirector.Data.DataValue> data = new Dictionary<string, FlowDirector.Data.DataValue>();

        private Dictionary<string, FlowDirectorUnityDB.TableData_PuzzleData> table_puzzledata = new Dictionary<string, TableData_PuzzleData>();

        private GraphConnector m_graphConnector;

        public DataSource_DictDataValueExternalPuzzleData(GraphConnector graphConnector, DataSource_PuzzleDataTable DataValueTable)
        {
            m_graphConnector = graphConnector;
            ListenSource(DataValueTable, this);
        }

        protected override void OnBindedSourceInformUpdate(DataSource dataSource)
        {
            // An update from any other source reuses the last stored table, so the filter still
            // reruns and listeners are still notified.
            if (dataSource is DataSource_PuzzleDataTable tableSource)
            {
                table_puzzledata = tableSource.GetData();
            }

            // Dictionary abroad
            Dictionary<string, DataValue> newDict = new Dictionary<string, DataValue>();

            foreach (var p in table_puzzledata)
            {
                var puzzleData = p.Value;
                var uidPuzzle = puzzleData.ref_uid_puzzle;
                var uidData = puzzleData.uid;
                var dataValue = puzzleData.dataValue;

                // The static string.Equals treats two nulls as equal, so a row with no puzzle
                // reference is left out when puzzleID is also null.
                if (!string.Equals(uidPuzzle, m_graphConnector.puzzleID))
                {
                    // Add throws if two rows share the same uid.
                    newDict.Add(uidData, dataValue);
                }
            }

            // Swapping in a new dictionary means copies from earlier GetData calls keep the old
            // contents.
            data = newDict;
            InformDataUpdate(this);
        }

        public Dictionary<string, DataValue> GetData()
        {
            return new Dictionary<string, DataValue>(data);
        }

    }

}
