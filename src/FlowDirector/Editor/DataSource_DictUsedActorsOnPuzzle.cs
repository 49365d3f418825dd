/*
 * Builds a dictionary from each actor id used by the puzzle to its entry in the scene-actor map,
 * and puts "ExternalSceneActorError" where the scene has no such actor. The constructor subscribes
 * to both upstream sources. Whichever source reports an update has its cached copy refreshed, then
 * the whole dictionary is rebuilt from both caches and downstream listeners are informed.
 */
using System.Collections.Generic;

namespace FlowDirector.Editor
{
    public class DataSource_DictUsedActorsOnPuzzle : DataSource
    {
        private Dictionary<string, string> data = new Dictionary<string, string>();

        Dictionary<string, string> actorsOnScene = new Dictionary<string, string>();
        List<string> actorsUsedOnPuzzle = new List<string>();

        public DataSource_DictUsedActorsOnPuzzle(DataSource_ListActorsUsedOnPuzzle ActorsOnPuzzle, DataSource_ActorsOnScene ActorsOnScene)
        {
            ListenSource(ActorsOnPuzzle, this);
            ListenSource(ActorsOnScene, this);
        }

        protected override void OnBindedSourceInformUpdate(DataSource dataSource)
        {
            var actorsOnScene = dataSource as DataSource_ActorsOnScene;
            if(actorsOnScene != null)
            {
                this.actorsOnScene = actorsOnScene.GetData();
            }
            else
            {
                var actorsUsedOnPuzzle = dataSource as DataSource_ListActorsUsedOnPuzzle;
                if (actorsUsedOnPuzzle != null)
                {
                    this.actorsUsedOnPuzzle = actorsUsedOnPuzzle.GetData();
                }
            }
                
            // The dictionary is rebuilt from scratch so that actors no longer used drop out; e.g.
            // used [A, B] with scene {A: x} gives {A: x, B: ExternalSceneActorError}. The used
            // list must hold no repeated id, since Add throws on a duplicate key.
            var tempDict = new Dictionary<string, string>();
            foreach (var actorUsedPuzzle in actorsUsedOnPuzzle)
            {
                if (this.actorsOnScene.ContainsKey(actorUsedPuzzle))
                {
                    tempDict.Add(actorUsedPuzzle, this.actorsOnScene[actorUsedPuzzle]);
                }
                else
                {
                    tempDict.Add(actorUsedPuzzle, "ExternalSceneActorError");
                }
            }

            data = tempDict;

            InformDataUpdate(this);
        }

        public Dictionary<string, string> GetData()
        {
            return new Dictionary<string, string>(data);
        }
    }
}
