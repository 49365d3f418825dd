/*
 * Copies every entry of the puzzle table into a new dictionary, keyed as the table is; it never
 * reports failure.
 */
using System.Collections.Generic;
using FlowDirector.FDQuery.Base;

namespace FlowDirector.FDQuery.Puzzle
{
    /// <summary>
    /// Every puzzle of the database, by puzzle uid.
    /// </summary>
    public class GetPuzzlesDict : FDQueryBase
    {
        public Dictionary<string, FlowDirectorUnityDB.TableData_Puzzle> puzzleDict;

        public override bool Execute(FlowDirectorUnityDB db)
        {
            puzzleDict = new Dictionary<string, FlowDirectorUnityDB.TableData_Puzzle>();
            foreach (var pair in db.table_puzzles)
            {
                // Dictionary.Add throws if two entries share one key.
                puzzleDict.Add(pair.Key, pair.Value);
            }
            return true;
        }
    }
}
