using System.Collections.Generic;
using FlowDirector.FDQuery.Base;

namespace FlowDirector.FDQuery.SceneActor
{
    /// <summary>
    /// The actors of a flow graph puzzle: a flow graph has no scene of its own, so its actors are
    /// registered under the puzzle uid in place of a scene uid. Actor uid to actor name.
    /// </summary>
    public class ListActorsByPuzzleUID : FDQueryBase
    {
        public string puzzleUID;
        public Dictionary<string, string> sceneActorsByPuzzle;

        public ListActorsByPuzzleUID(string puzzleUID)
        {
            this.puzzleUID = puzzleUID;
        }

        public override bool Execute(FlowDirectorUnityDB db)
        {
            sceneActorsByPuzzle = new Dictionary<string, string>();
            foreach (var pair in db.table_sceneActors)
            {
                if (string.Equals(pair.Value.ref_uid_scene, puzzleUID))
                {
                    sceneActorsByPuzzle.Add(pair.Key, pair.Value.name);
                }
            }
            return true;
        }
    }
}
