/*
 * Serializable item-side types: a base behaviour that keeps an item and a string callback,
 * save-data records, and a helper grouping an item's game object, form and save data. SetupItem
 * must run before subclasses use the stored item or callback, since both start unset. The helper
 * and the folder hold references only, with no logic of their own.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;

namespace TS.Items
{
    public class ItemObsBehaviour : SerializedMonoBehaviour, IItemObservable
    {
        protected CollectableGuiItem m_item;
        /// <summary>
        /// Callback that receives a string to show; subclasses invoke it after SetupItem has stored
        /// it.
        /// </summary>
        protected Action<string> ShowLetterOrCommentAction;

        public virtual void SetupItem(CollectableGuiItem itemCollectable, Action<string> showLetterOrCommentAction)
        {
            m_item = itemCollectable;
            ShowLetterOrCommentAction = showLetterOrCommentAction;
        }
    }

    #region CollectableSaveData

    [Serializable]
    public class CollArchiveFolder
    {
        public ItemObservation.ArchiveFileDict TextParts;
    }

    [Serializable]
    public class CollectableSaveDataString
    {
        public string id;
        public string data;

        /// <summary>
        /// Pairs an id with its serialized data string; neither is checked, so empty or null values
        /// are kept as given.
        /// </summary>
        public CollectableSaveDataString(string id, string data)
        {
            this.id = id;
            this.data = data;
        }
    }

    #endregion // CollectableSaveData

    public class ItemOnGameHelper
    {
        protected CollectableGuiItem m_itemOnGame;
        protected CollectableItem m_itemForm;
        protected CollectableItemSaveData m_itemSaveData;

        public ItemOnGameHelper(CollectableGuiItem itemOnGame, CollectableItem itemForm, CollectableItemSaveData itemSaveData)
        {
            m_itemOnGame = itemOnGame;
            m_itemForm = itemForm;
            m_itemSaveData = itemSaveData;
        }
    }
}
