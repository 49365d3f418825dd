/*
 * Scene data for the door puzzle: inspector lists pair each element kind, door kind and direction
 * with a Transform. InfiniteSceneCustomActor asks the getters for an object and for the marker of
 * the direction it was assigned, then copies the marker's placement onto the object. Each getter
 * scans its list and returns the first match, or null when nothing matches. The Hide methods
 * switch the markers off, and OnDestroy clears and drops all lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

    public class InfinitePuzzleItemCollection : MonoBehaviour
    {
        
        public List<Elements> elements;
        public List<ElementsPos> elementsInitPos;
        public List<Doors> doors;
        public List<ElementsPos> doorsInitPos;

        private void OnDestroy()
            {
            elements?.Clear();
            elements = null;
            elementsInitPos?.Clear();
            elementsInitPos = null;
            doors?.Clear();
            doors = null;
            doorsInitPos?.Clear();
            doorsInitPos = null;
            }

        #region structures

        [Serializable]
        public class ElementsPos
            {
            public InfiniteSceneCustomActor.Directions direction;
            public Transform initPosition;
            }

        [Serializable]
        public class Elements
            {
            public InfiniteSceneCustomActor.Elements element;
            public Transform elementGO;
            }

        [Serializable]
        public class Doors
            {
            public InfiniteSceneCustomActor.Doors door;
            public Transform doorGO;
            public Transform initPosition;
            }
        #endregion
        
        #region Getters
        /// <summary>
        /// A kind missing from the list yields null, which the caller then dereferences, so every
        /// kind needs an entry.
        /// </summary>
        public Transform GetElementTransform(InfiniteSceneCustomActor.Elements elementType)
            {
            foreach (Elements element in elements)
                {
                if (element.element == elementType)
                    {
                    return element.elementGO;
                    }
                }
            return null;
            }

        public Transform GetElementInitPos(InfiniteSceneCustomActor.Directions direction)
            {
            foreach (ElementsPos elementPos in elementsInitPos)
                {
                if (elementPos.direction == direction)
                    {
                    return elementPos.initPosition;
                    }
                }
            return null;
            }

        public Transform GetDoorTransform(InfiniteSceneCustomActor.Doors doorType)
            {
            foreach (Doors door in doors)
                {
                if (door.door == doorType)
                    {
                    return door.doorGO;
                    }
                }
            return null;
            }

        public Transform GetDoorInitPos(InfiniteSceneCustomActor.Directions direction)
            {
            foreach (ElementsPos doorPos in doorsInitPos)
                {
                if (doorPos.direction == direction)
                    {
                    return doorPos.initPosition;
                    }
                }
            return null;
            }
        #endregion

        /// <summary>
        /// Deactivates only the marker objects; the doors were already moved to the markers'
        /// positions, so their placement stays.
        /// </summary>
        public void HideDoors()
            {
            doorsInitPos.ForEach(x=>x.initPosition.gameObject.SetActive(false));
            }
        public void HideElements()
            {
            elementsInitPos.ForEach(x => x.initPosition.gameObject.SetActive(false));
            }
        }
