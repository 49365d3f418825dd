/*
 * Acts as the hidden behaviour of a menu state machine: the menu view given at construction is
 * closed on entering, on leaving and on a forced reset.
 */
using Abstract.FSM;
using UnityEngine;

namespace CYSAREX.Gameplay.Menu {
    public class GM_StateHidden : FSMBehaviour {
        private MenuView m_currentMenuView;
        public GM_StateHidden(MenuView menuView, FSMState owner) : base(owner) {
            this.m_currentMenuView = menuView;
        }

        public override void OnEnter(string eventID = "None") {
            this.m_currentMenuView.Close(false);
        }

        public override void OnExit(string eventID = "None") {
            this.m_currentMenuView.Close(false);
        }

        public void ForcedReset() {
            this.m_currentMenuView.Close(false);
        }

        /// <summary>
        /// Scene entry takes no action here.
        /// </summary>
        public void OnSceneEnter() {
        }
    }
}
