/*
 * Publishes the scene actors that the puzzle does not use. It listens to both the scene actor
 * source and the used-actor list, and caches the latest data from each. An update from either one
 * recomputes the result against the other's last known value. Listeners are notified after each
 * recompute, even when the result is unchanged.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace FlowDirector.Editor
{
    public class DataSource_DictUnusedActorsOnPuzzle : DataSource
    {
        private Dictionary<string, string> data = new Dictionary<string, string>();

        private Dictionary<string, string> actorsOnScene = new Dictionary<string, string>();

        private List<string> actorsUsedOnPuzzle = new List<string>();

        public DataSource_DictUnusedActorsOnPuzzle(DataSource_ListActorsUsedOnPuzzle ActorsOnPuzzle, DataSource_ActorsOnScene ActorsOnScene)
        {
            // Both subscriptions are needed. Until each source has reported, its cached value is
            // empty, so at first every scene actor counts as unused.
            ListenSource(ActorsOnPuzzle, this);
            ListenSource(ActorsOnScene, this);
        }

        protected override void OnBindedSourceInformUpdate(DataSource dataSource)
        {
            if (dataSource is DataSource_ActorsOnScene sceneSource)
            {
                actorsOnScene = sceneSource.GetData();
            }
            else if (dataSource is DataSource_ListActorsUsedOnPuzzle puzzleSource)
            {
                actorsUsedOnPuzzle = puzzleSource.GetData();
            }

            Dictionary<string, string> newDict = new Dictionary<string, string>();
            foreach (var v in actorsOnScene)
            {
                // Matching is on the actor key only. Example: scene {a, b, c} with used list [b]
                // gives {a, c}.
                if (!actorsUsedOnPuzzle.Contains(v.Key))
                {
                    newDict.Add(v.Key, v.Value);
                }
            }

            data = newDict;

            InformDataUpdate(this);
        }

        public Dictionary<string, string> GetData()
        {
            // A copy, so callers cannot alter the published map.
            return new Dictionary<string, string>(data);
        }

    }
}
