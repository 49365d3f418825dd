/*
 * Keeps a cached map of actors, pulled from the editor query layer, for the graph that the
 * connector points at. Listeners are told only when the map's contents change. Update picks the
 * query by isFlowGraph: other graphs list actors by scene id, and flow graphs list actors by
 * puzzle id. A failed query or a null result leaves the cache as it is and sends no notice.
 * GetData hands out copies of the cache.
 */
using FlowDirector.FDQuery.SceneActor;
using FlowDirector.Graph;
using System.Collections.Generic;
using UnityEngine;
using XNode;

namespace FlowDirector.Editor
{
    public class DataSource_ActorsOnScene : DataSource, IDataUpdateTick
    {
        /// <summary>
        /// Last published snapshot. Update replaces it as a whole and never edits it in place, so
        /// copies handed out earlier stay as they were.
        /// </summary>
        private Dictionary<string, string> actorsOnScene = new Dictionary<string, string>();
        private GraphConnector m_graphConnector;

        public DataSource_ActorsOnScene(GraphConnector graphConnector)
        {
            m_graphConnector = graphConnector;
        }

        // Check if there are any changes to the actors on scene. If not, ignore
        public void Update()
        {
            if (!m_graphConnector.isFlowGraph)
            {
                ListSceneActorsBySceneUID a = new ListSceneActorsBySceneUID(m_graphConnector.puzzleSceneID);

                if (!FD_EditorManager.Query(a))
                {
                    return;
                }

                if (a.sceneActorsOnScene != null)
                {
                    // Notifying only on a real difference keeps per-tick polling from waking every
                    // listener each frame.
                    if (!EqualsStringDict(a.sceneActorsOnScene, actorsOnScene))
                    {
                        // A new dictionary is built from the query result so the cache does not
                        // share the query object's instance.
                        actorsOnScene = new(a.sceneActorsOnScene);

                        InformDataUpdate(this);
                    }
                }

            }
            else
            {
                ListActorsByPuzzleUID a = new ListActorsByPuzzleUID(m_graphConnector.puzzleID);

                if (!FD_EditorManager.Query(a))
                {
                    return;
                }

                if (a.sceneActorsByPuzzle != null)
                {
                    if (!EqualsStringDict(a.sceneActorsByPuzzle, actorsOnScene))
                    {
                        actorsOnScene = new(a.sceneActorsByPuzzle);

                        InformDataUpdate(this);
                    }
                }
            }
        }

        public Dictionary<string, string> GetData()
        {
            // A fresh copy, so callers cannot change the cache.
            return new Dictionary<string, string>(actorsOnScene);
        }
    }
}
