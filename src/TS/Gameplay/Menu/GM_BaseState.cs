/*
 * Base class for the gameplay menu's FSM states. It holds the menu manager and view and gives
 * lifecycle hooks that do nothing by default. MenuEvents routes packets from the manager: item add
 * and remove requests, and pointer unselects. Removing an item or reloading a weapon rebuilds the
 * item grid for the current top tab through OnTopPannelButtonPressed, which first closes the
 * examination panel. Subclasses override OnAddItem, CloseExaminationPanel and
 * OnClickAcceptedWithItemUsed to add their own behaviour.
 */
using System;
using Abstract.FSM;
using TS.Items;
using UnityEngine;
using UnityEngine.UI;
using static GameplayMenuManager;

namespace TS.Gameplay.Menu
{
    public class GM_BaseState : FSMBehaviour, IUpdatable
    {
        protected GameplayMenuManager m_menuManager;
        public GameplayMenuGeneralView m_menuView;
        protected bool isOpenExaminateItemPanel = false;
        public Action<bool> OnItemObservationPanelOpen;

        /// <summary>
        /// Stored on the manager, so every state built with the same manager sees the same examined
        /// item.
        /// </summary>
        protected CollectableGuiItem m_itemOnExaminatePanel
        {
            get { return m_menuManager.m_itemOnExaminatePanel;}
            set { m_menuManager.m_itemOnExaminatePanel = value; }
        }
        
        protected GM_BaseState(GameplayMenuManager gameplayMenuManager, GameplayMenuGeneralView gameplayMenuGeneralView, FSMState owner) : base(owner)
        {
            m_menuManager = gameplayMenuManager;
            m_menuView = gameplayMenuGeneralView;
        }

        public override void OnEnter(string eventID = "None")
        {
        }
        
        public override void OnExit(string eventID = "None")
        {
        }

        public virtual void ForcedReset()
        {
        }

        public virtual void OnSceneEnter()
        {
        }

        /// <summary>
        /// Packets of other types are ignored.
        /// </summary>
        public void MenuEvents(MenuManagerPacket menuPacket)
        {
            if (menuPacket is AddRemoveItem packet)
            {
                if (packet.AddItem)
                {
                    AddItemEvent(packet);
                }
                else
                {
                    RemoveItemEvent(packet.itemSavedUID, packet.itemAmmount, packet.putItemOnWorld, packet.Callback);
                }
            }

            else if (menuPacket is UnselectCurrentPointer unselectPacket)
            {
                OnClickAcceptedWithItemUsed();
                unselectPacket.Callback?.Invoke();
            }
        }

        void AddItemEvent(AddRemoveItem packet)
        {
            CollectableGuiItem item = null;
            // With no UID the method returns before any callback is invoked.
            if (packet.itemSavedUID != null)
            {
                item = m_menuManager.AddItemFromWorld(packet.itemSavedUID);

                if (item == null)
                {
                    Debug.LogError("Item add error");
                    packet.Callback?.Invoke();
                }
            }
            else return;

            OnAddItem(item, packet.Callback);
        }

        /// <summary>
        /// The base version only runs the callback, so overrides need to invoke packetCallback
        /// themselves.
        /// </summary>
        virtual protected void OnAddItem(CollectableGuiItem item, Action packetCallback)
        {   
            packetCallback?.Invoke();
        }

        internal void RemoveItemEvent(string itemSavedUID, int ammount, bool keepItemOnWorld = false, Action callback = null)
        {
            m_menuManager.RemoveItemFromInventory(itemSavedUID, ammount, keepItemOnWorld);
            // Rebuilds the current tab so the grid reflects the removal.
            OnTopPannelButtonPressed(m_menuView.TopPanel.currentOption);

            callback?.Invoke();
        }

        public virtual void Update()
        {
        }

        protected void OnTopPannelButtonPressed(int buttonPressed)
        {
            MenuData data = m_menuManager.m_MenuData;
            CloseExaminationPanel();
            // 0 shows items, 1 resources and 2 files. Other values leave the grid as it is, but
            // the examination panel is still closed.
            switch (buttonPressed)
            {
                case 0:
                    m_menuView.TopPanel.SetSelection(0);
                    m_menuView.ItemGrid.SetData(data.items);
                    break;

                case 1:
                    m_menuView.TopPanel.SetSelection(1);
                    m_menuView.ItemGrid.SetData(data.resources);
                    break;

                case 2:
                    m_menuView.TopPanel.SetSelection(2);
                    m_menuView.ItemGrid.SetData(data.files);
                    break;
            }
        }

        protected virtual void CloseExaminationPanel()
        {
            OnItemObservationPanelOpen?.Invoke(false);
            m_menuView.ExaminateItemPanel.Close();
            isOpenExaminateItemPanel = false;
            m_itemOnExaminatePanel = null;
        }

        public virtual void OnClickAcceptedWithItemUsed()
        {
        }

        protected void ConsumeItemsBetweenThemOnGrid(CollectableGuiItem currentItem, CollectableGuiItem lastItem)
        {

            // The two items can come in either order. If lastItem is not the weapon, the roles are
            // swapped so that weapon always holds the IsWeapon item.
            if (CollectableGuiItem.ItemsAreWeaponAndCorrectAmmoPair(currentItem, lastItem))
            {
                //Weapon or item
                CollectableGuiItem ammo = currentItem;
                CollectableGuiItem weapon = lastItem;

                if(!weapon.IsWeapon)
                {
                    ammo = weapon;
                    weapon = currentItem;
                }

                // The reload sound plays only when the reload succeeds; the grid is rebuilt either
                // way.
                if (m_menuManager.ReloadWeaponWithAmmo(weapon, ammo))
                {
                    //PLAY SOUND
                    string context = "MenuSFX_MenuClick";
                    SFXManagerProxy.Instance.PlayMonolithicSFX(context, "MenuReloadWeapon", 1f, false, 1f,
                        GlobalSFXManager.SoundChannels.Menu);

                }

                OnTopPannelButtonPressed(m_menuView.TopPanel.currentOption);
            }
        }

        public virtual void SetInputs(bool inputEnabled)
        {
        }
    }
}
