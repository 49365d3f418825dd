/*
 * A gas can with two saved values: fullness in slot 0 (0 empty, 1 full) and lid in slot 1 (0
 * closed, 1 open). SetupItem seeds empty data, restores both through SetState, and wires the lid
 * clicker and commentary hotspots. Lid clicks toggle the lid with an animation and lock the
 * clicker for a second. Commentary shows an empty or full comment based on the fullness value.
 */
using UnityEngine;
using System;
using Sirenix.Utilities;

namespace TS.Items
{
    public class GasObsBehaviour : ItemObsBehaviour
    {
        public GameObject FullGasMesh;
        public GameObject EmptyGasMesh;
        [UnityEngine.SerializeField]
        public CollectableGuiItem itemBase;
        public ItemObservationBase.DictionaryObsClick ItemCommentary;
        private Action<string> m_showLetterOrCommentAction;
        public Animator gasAnim;
        public ItemObsClick lidClicker;

        public override void SetupItem(CollectableGuiItem itemCollectable, Action<string> showLetterOrCommentAction)
        {
            base.SetupItem(itemCollectable, showLetterOrCommentAction);
            this.itemBase = itemCollectable;
            this.m_showLetterOrCommentAction = showLetterOrCommentAction;
            lidClicker?.Setup("Click", OnLidClicked);
            lidClicker.EnableRootObject(true);

            // The fullness is reset by assigning ItemObsData as a whole, and the lid through the
            // indexed setter for slot 1, in that order.
            if (string.IsNullOrEmpty(itemBase.GetSaveData().ItemObsData))
            {
                ItemSetState(0);
                ItemLidSetState(0);
            }

            SetState();
            if (ItemCommentary != null)
                ItemCommentary.ForEach(q => q.Value?.Setup(q.Key, ShowCommentary));
        }

        void OnLidClicked(string arg1)
        {
            // The clicker stays off until OnLidAnimComplete runs one second later, so clicks
            // cannot stack during the animation.
            lidClicker.EnableRootObject(false);

            if (ItemLidState() == 0)
            {
                gasAnim.Play("GasOpening");
                ItemLidSetState(1);
            }
            else if(ItemLidState() == 1)
            {
                ItemLidSetState(0);
                gasAnim.Play("GasClosing");
            }
            else
            {
                Debug.LogError("wrong state : " + ItemState());
            }

            Invoke("OnLidAnimComplete", 1f);
        }

        void OnLidAnimComplete()
        {
            lidClicker.EnableRootObject(true);
        }

        void SetState()
        {
            //gas state
            int gasState = 0;
            bool succeeded = int.TryParse(itemBase.GetSaveData().GetObsDataOnIndex(0), out gasState);
            if (!succeeded)
                ItemSetState(0);

            // Out-of-range fullness is written back clamped to 0 or 1 before the meshes are chosen
            // from ItemState.
            if (gasState < 0)
                ItemSetState(0);

            if (gasState > 1)
                ItemSetState(1);

            if (ItemState() == 0)
                {
                EmptyGasMesh.SetActive(true);
                FullGasMesh.SetActive(false);
            }
            else if (ItemState() == 1)
            {
                EmptyGasMesh.SetActive(false);
                FullGasMesh.SetActive(true);
            }

            //lid state
            int lidState = 0;
            succeeded = int.TryParse(itemBase.GetSaveData().GetObsDataOnIndex(1), out lidState);
            if (!succeeded)
                ItemLidSetState(0);

            // A normalized time of 1 jumps to the end of the clip, so a reopened item shows the
            // lid already open or closed.
            if (lidState == 0)
            {
                gasAnim.Play("GasClosing", 0, 1);
            }
            if (lidState == 1)
            {
                gasAnim.Play("GasOpening", 0, 1);
            }
        }

        void ShowCommentary(string id)
        {
            if (ItemState() == 0)
            {
                m_showLetterOrCommentAction.Invoke("Gas_empty");
            }
            else if (ItemState() == 1)
            {
                m_showLetterOrCommentAction.Invoke("Gas_full");
            }
        }

        void ItemSetState(int setState = 0)
        {
            itemBase.GetSaveData().ItemObsData = setState.ToString();
        }

        void ItemLidSetState(int state = 0)
        {
            itemBase.GetSaveData().SetObsDataOnIndex(1, state.ToString());
        }

        /// <summary>
        /// TryParse leaves the value at 0 when the slot cannot be parsed, so bad data reads as
        /// empty or closed.
        /// </summary>
        int ItemState()
        {
            int state;
            int.TryParse(itemBase.GetSaveData().GetObsDataOnIndex(0), out state);
            return state;
        }

        int ItemLidState()
        {
            int state;
            int.TryParse(itemBase.GetSaveData().GetObsDataOnIndex(1), out state);
            return state;
        }
    }
}
