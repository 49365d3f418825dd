/*
 * Holds a snapshot of the puzzle data table fetched through a PuzzleDataDictionary query. It
 * refreshes whenever any bound source reports an update, whichever source it is. A failed query
 * keeps the old snapshot and skips the notice.
 */
using FlowDirector.FDQuery.Puzzle;
using FlowDirector.Graph;
using static FlowDirectorUnityDB;
using System.Collections.Generic;

namespace FlowDirector.Editor
{
    public class DataSource_PuzzleDataTable : DataSource
    {
        private Dictionary<string, TableData_PuzzleData> puzzleDataTable = new Dictionary<string, TableData_PuzzleData>();

        private GraphConnector m_graphConnector;

        public DataSource_PuzzleDataTable()
        {
        }


        protected override void OnBindedSourceInformUpdate(DataSource dataSource)
        {
            PuzzleDataDictionary query = new PuzzleDataDictionary();

            if (!FD_EditorManager.Query(query))
            {
                return;
            }

            // The query's dictionary is stored as it is, and GetData copies it on the way out.
            puzzleDataTable = query.puzzledata;

            InformDataUpdate(this);
        }

        public Dictionary<string, TableData_PuzzleData> GetData()
        {
            return new Dictionary<string, TableData_PuzzleData>(puzzleDataTable);
        }
    }
}
