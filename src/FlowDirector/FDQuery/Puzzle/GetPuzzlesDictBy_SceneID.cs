/*
 * Keeps the puzzle entries whose ref_uid_scene equals the scene id set at construction, rebuilding
 * the result on each run.
 */
using System.Collections.Generic;
using FlowDirector.FDQuery.Base;

namespace FlowDirector.FDQuery.Puzzle
{
    /// <summary>
    /// The puzzles placed in one scene (ref_uid_scene), by puzzle uid.
    /// </summary>
    public class GetPuzzlesDictBy_SceneID : FDQueryBase
    {
        public string sceneId;
        public Dictionary<string, FlowDirectorUnityDB.TableData_Puzzle> puzzleDict;

        public GetPuzzlesDictBy_SceneID(string sceneId)
        {
            this.sceneId = sceneId;
        }

        public override bool Execute(FlowDirectorUnityDB db)
        {
            puzzleDict = new Dictionary<string, FlowDirectorUnityDB.TableData_Puzzle>();
            foreach (var pair in db.table_puzzles)
            {
                // string.Equals is ordinal and case sensitive; with a null sceneId only puzzles
                // with a null scene match.
                if (string.Equals(pair.Value.ref_uid_scene, sceneId))
                {
                    puzzleDict.Add(pair.Key, pair.Value);
                }
            }
            // An empty result still returns true.
            return true;
        }
    }
}
