/*
 * Maps each actor uid registered under the given scene uid to its name, matching ref_uid_scene
 * exactly and rebuilding the map on each run.
 */
using System.Collections.Generic;
using FlowDirector.FDQuery.Base;

namespace FlowDirector.FDQuery.SceneActor
{
    /// <summary>
    /// The actors registered in one scene: actor uid to actor name.
    /// </summary>
    public class ListSceneActorsBySceneUID : FDQueryBase
    {
        public string sceneUID;
        public Dictionary<string, string> sceneActorsOnScene;

        public ListSceneActorsBySceneUID(string sceneUID)
        {
            this.sceneUID = sceneUID;
        }

        public override bool Execute(FlowDirectorUnityDB db)
        {
            sceneActorsOnScene = new Dictionary<string, string>();
            foreach (var pair in db.table_sceneActors)
            {
                // Ordinal, case-sensitive comparison; a null sceneUID matches actors with a null
                // scene.
                if (string.Equals(pair.Value.ref_uid_scene, sceneUID))
                {
                    sceneActorsOnScene.Add(pair.Key, pair.Value.name);
                }
            }
            // True even with no match, leaving an empty map.
            return true;
        }
    }
}
