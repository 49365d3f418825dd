/*
 * Copies every entry of the puzzle data table into a new dictionary keyed as the table is, so each
 * run replaces the previous result.
 */
using System.Collections.Generic;
using FlowDirector.FDQuery.Base;

namespace FlowDirector.FDQuery.Puzzle
{
    /// <summary>
    /// Every puzzle data entry of the database, by data uid.
    /// </summary>
    public class PuzzleDataDictionary : FDQueryBase
    {
        public Dictionary<string, FlowDirectorUnityDB.TableData_PuzzleData> puzzledata;

        public override bool Execute(FlowDirectorUnityDB db)
        {
            puzzledata = new Dictionary<string, FlowDirectorUnityDB.TableData_PuzzleData>();
            foreach (var pair in db.table_puzzlesData)
            {
                // A key repeated in the table makes Dictionary.Add throw.
                puzzledata.Add(pair.Key, pair.Value);
            }
            return true;
        }
    }
}
