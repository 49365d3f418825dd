/*
 * Sets up an observable item prefab: archive tabs, commentary hotspots and extra behaviours found
 * on the same object. SetupItem stores the item and the callback that opens a letter or comment,
 * then runs ArchiveLetter.Setup. That step registers tabs by ID, enables the ones the save data
 * has found, picks a starting tab and shows its material. Tabs report presses back to
 * ArchiveLetter, which switches the active tab, and hintable objects route their text ID up to
 * ShowLetterOrComment.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using System.Linq;
using TS.Items;
using static TS.Items.ItemObservation;

public class ItemObservationBase : SerializedMonoBehaviour, IItemObservable
{
    List<IItemObsExtraBehaviour> m_obsExtraBehaviours = new List<IItemObsExtraBehaviour>();

    /// <summary>
    /// Each key is the ID that its hotspot passes to OnLetterCommentaryClick.
    /// </summary>
    public DictionaryObsClick CommentaryLetterToOpen;

    private Action<string> ShowLetterOrCommentActionEvent;

    [NonSerialized]
    public CollectableGuiItem itemCollectable;

    public ArchiveLetter ArchiveLetterController;
    

    void Start()
    {
        
    }

    void Update()
    {
       
    }

    [Serializable]
    public class TabsPositions
    {
        public string tabID;
        public GameObject tabRootObject;
        public List<ItemObsClick> objectsInPage;

        [NonSerialized]
        public ItemObsClick On;
        [NonSerialized]
        public ItemObsClick Off;

        private string archiveID;

        [NonSerialized]
        private ArchiveLetter archiveBase;

        private ArchiveFileText archiveFile;

        [NonSerialized]
        public bool isAvailable;

        public void InitialSetup(ArchiveLetter archiveBase)
        {
            // Stored first because SetActiveTab and the press handlers call back into the archive.
            this.archiveBase = archiveBase;

            // Expects child objects named exactly On and Off under tabRootObject.
            var onTransform = tabRootObject.transform.Find("On");
            var offTransform = tabRootObject.transform.Find("Off");

            On = onTransform.GetComponent<ItemObsClick>();
            Off = offTransform.GetComponent<ItemObsClick>();

            if (On == null || Off == null)
            {
                Debug.LogError("Item Object is not set correctly");
                return;
            }

            On.Setup("On", OnTabPressed, OnTabHover);
            Off.Setup("Off", OnTabPressed, OnTabHover);

            // Every tab starts deactivated and hidden; ArchiveLetter.Setup enables it later from
            // save data.
            SetActiveTab(false);

            SetTabEnabled(false);
            
        }

        public void SetActiveTab(bool set = true)
        {
            if (set)
            {
                // The archive swaps the page material before the On and Off objects toggle.
                archiveBase.OnSetActiveTab(this);
            }

            On.gameObject.SetActive(set);
            Off.gameObject.SetActive(!set);

            // Null slots in objectsInPage are skipped.
            objectsInPage.ForEach(q => q?.EnableRootObject(set));
        }

        public void SetTabEnabled(bool set = true)
        {
            isAvailable = set;
            tabRootObject.SetActive(set);
        }

        void OnTabHover(string tabId, bool startHover)
        {

        }

        public void OnTabPressed(string tabId)
        {
            archiveBase.TabPressed(this);
        }

        public void OnHintablePressed(string hintID)
        {
            archiveBase.HintablePressed(this, hintID);
        }

        public void SetData(string archiveID, ArchiveFileText archive, bool enabled)
        {
            this.archiveID = archiveID;
            this.archiveFile = archive;
            SetTabEnabled(enabled);
            if (archiveFile.textOnPageList != null && archiveFile.textOnPageList.Count > 0)
            {
                archiveFile.textOnPageList.ForEach((textID, index) =>
                {
                    // Text IDs are matched to page objects by index, and extra texts are dropped.
                    // Example: three texts and two slots skip index 2, because Count-1 = 1 is less
                    // than 2.
                    if (objectsInPage.Count - 1 < index) return;
                    objectsInPage[index].Setup(textID, OnHintablePressed);
                });
            }
        }

        public Material GetMaterial()
        {
            return archiveFile.pageMaterial;
        }

        public void SetFlaggedHasNew()
        {

        }
    }

    public class DictionaryObsClick : Dictionary<string, ItemObsClick>
    {
        
    }

    [Serializable]
    public class ArchiveLetter
    {
        public bool ArchiveFileEnabled;
        public List<TabsPositions> TabsDefinition;
        public MeshRenderer TextureRenderer;
        public Transform TabsRoot;

        [NonSerialized]
        public ItemObsClick OpenTextClick;

        List<IItemObsExtraBehaviour> m_extraBehaviours = new List<IItemObsExtraBehaviour>();

        private CollectableGuiItem item;

        [NonSerialized]
        private ItemObservationBase obsBase;

        Dictionary<string, TabsPositions> TabsDictionary;

        public TabsPositions m_currTab;

        public virtual void Setup(ItemObservationBase itemObsBase)
        {
            var enableArchiveFile = ArchiveFileEnabled;
            // Must be set on the owner before this runs; SetupItem does that.
            this.item = itemObsBase.itemCollectable;
            this.obsBase = itemObsBase;
            TabsDictionary = new Dictionary<string, TabsPositions>();
            // Non-archive items leave everything untouched; archive items that are not files stop
            // after all tab children are hidden.
            if (!item.IsArchive) return;

            if (TabsRoot == null) return;
            foreach (Transform child in TabsRoot)
            {
                child.gameObject.SetActive(false);
            }

            if (!item.IsArchiveFile) return;

            foreach (var tab in TabsDefinition)
            {
                if (tab == null) continue;
                if (string.IsNullOrEmpty(tab.tabID)) continue;

                tab.InitialSetup(this);
                // Dictionary.Add throws on a duplicate key, so tab IDs need to be unique.
                TabsDictionary.Add(tab.tabID, tab);
            }

            if (!item.IsArchiveFile) return;

            foreach (var ArchivePage in item.ItemBase.ArchiveFolderData)
            {
                // A folder part with no matching tab is logged and skipped.
                if(!TabsDictionary.ContainsKey(ArchivePage.Key))
                {
                    Debug.LogError("Key: " + ArchivePage.Key + " Don't set on Object Prefab");
                    continue;
                }
                var tabPos = TabsDictionary[ArchivePage.Key];
                // A tab is enabled only if the save data lists its key among the found parts.
                bool enabled = item.GetItemSaveData().FoundedArchiveFolderParts.Contains(ArchivePage.Key);
                tabPos.SetData(ArchivePage.Key, ArchivePage.Value, enabled);

                tabPos.SetTabEnabled(enabled);
            }

            #region Set Tab Page
            // The newly added folder part becomes the first tab shown when it has a tab; otherwise
            // the first available tab is used.
            if(!string.IsNullOrEmpty(item.NewlyAddedFolderItem) && TabsDictionary.ContainsKey(item.NewlyAddedFolderItem))
            {
                m_currTab = TabsDictionary[item.NewlyAddedFolderItem];
                m_currTab.SetFlaggedHasNew();

            }
            else
            {
                try
                {
                    // First throws when no tab is available; the catch turns that into no current
                    // tab.
                    m_currTab = TabsDefinition.First(q => q.isAvailable);
                }
                catch
                {
                    m_currTab = null;
                }
            }
            #endregion

            if (m_currTab != null)
                TabPressed(m_currTab, true);

            try
            {
                // Any exception from the trophy check is logged and not rethrown.
                TrophyManager.GetInstance().CheckLetterTrophy(item.ItemBaseId, TabsDefinition);
            }
            catch
            {
                Debug.LogError("Can't check trophy letter");
            }
        }

        /// <summary>
        /// Pressing the current tab does nothing unless forced. m_currTab has to be set, since it
        /// is deactivated before the switch.
        /// </summary>
        public virtual void TabPressed(TabsPositions pressedTab, bool force = false)
        {
            if (pressedTab == m_currTab && !force)
                return;

            m_currTab.SetActiveTab(false);
            m_currTab = pressedTab;
            m_currTab.SetActiveTab(true);
        }

        public void OnSetActiveTab(TabsPositions pressedTab)
        {
            TextureRenderer.material = pressedTab.GetMaterial();
        }

        public void HintablePressed(TabsPositions tabsPositions, string textID)
        {
            obsBase.ShowLetterOrComment(textID);
        }
    }

    public void ShowLetterOrComment(string textID)
    {
        ShowLetterOrCommentActionEvent?.Invoke(textID);
    }

    public void SetupItem(CollectableGuiItem itemCollectable, Action<string> showLetterOrCommentAction)
    {
        ShowLetterOrCommentActionEvent = showLetterOrCommentAction;

        this.itemCollectable = itemCollectable;

        // itemCollectable is assigned above because ArchiveLetter.Setup reads it from this object.
        ArchiveLetterController?.Setup(this);

        // Every component on this object that implements IItemObsExtraBehaviour is initialised and
        // kept for SetClickEvaluationOnAnim.
        gameObject.GetComponents<IItemObsExtraBehaviour>().ForEach(q =>
        {
            q.InitialSetup(this, itemCollectable);
            m_obsExtraBehaviours.Add(q);
        });

        if (CommentaryLetterToOpen != null)
        {
            foreach (var item in CommentaryLetterToOpen)
            {
                item.Value?.Setup(item.Key, OnLetterCommentaryClick);

            }
        }
        
    }

    public void OnLetterCommentaryClick(string id)
    {
        // Turns the hotspot key into a comment ID through the item; the callback from SetupItem
        // has to be non-null here.
        var commentID = itemCollectable.GetObsCommentaryID(id);
        ShowLetterOrCommentActionEvent.Invoke(commentID);
        
    }


    public void SetClickEvaluationOnAnim(ExternalEvaluation evalFunc )
    {
        // Only ItemObsAnimation extras receive the function; other extras are left as they are.
        m_obsExtraBehaviours.ForEach(q =>
        {
            var obsAnim = q as ItemObsAnimation;
            if (obsAnim != null)
            {
                obsAnim.externalEvaluationOfClick = evalFunc;
            }
        });
    }
}
