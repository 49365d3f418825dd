/*
 * A wrench whose jaw cycles through three positions: 0 closed, 1 mid-open and 2 fully open. The
 * position is kept as text in the item's ItemObsData. SetupItem normalizes the stored value into 0
 * to 2 and shows that pose near the end of its animation. Each press plays a sound and advances
 * the cycle 0 → 1 → 2 → 0 with the matching animation.
 */
using Sirenix.OdinInspector;
using System;
using UnityEngine;

namespace TS.Items
{
    public class WrenchObsBehaviour : ItemObsBehaviour
    {
        public ItemObsClick rollerClicker;
        [UnityEngine.SerializeField]
        public Animator wrenchAnimator;
        [UnityEngine.SerializeField]
        public CollectableGuiItem itemBase;

        public override void SetupItem(CollectableGuiItem itemCollectable, System.Action<string> showLetterOrCommentAction)
        {
            this.itemBase = itemCollectable;

            rollerClicker?.Setup("Click", PointerPressModelEvent);

            // Empty data is seeded with "0" so the parse below finds a number.
            if(string.IsNullOrEmpty(itemBase.GetSaveData().ItemObsData))
            {
                ItemSetState(0);
            }

            int state = 0;
            bool succeeded = int.TryParse(itemBase.GetSaveData().ItemObsData, out state);
            if (!succeeded)
                ItemSetState(0);

            // Out-of-range values are written back clamped. For example, "7" becomes "2" before
            // the pose is chosen.
            if (state < 0)
                ItemSetState(0);

            if (state > 2)
                ItemSetState(2);

            if (ItemState() == 0)
            {
                wrenchAnimator.Play("WrenchToolClose", 0, 0.9f);
            }
            else if (ItemState() == 1)
            {
                wrenchAnimator.Play("WrenchToolOpenMid", 0, 0.9f);
            }
            else
                if (ItemState() == 2)
            {
                wrenchAnimator.Play("WrenchToolOpenFull", 0, 0.9f);
            }
        }

        void PointerPressModelEvent(string arg1)
        {
            // The sound plays on every press before the state changes.
            SFXManagerProxy.Instance.PlayMonolithicSFX("wrench", "wrenchsocketzoom", 1f, false, 1f, GlobalSFXManager.SoundChannels.Menu, true);

            if (ItemState() == 0) // if it is on no action, then go to mid
            {
                wrenchAnimator.Play("WrenchToolOpenMid");
                ItemSetState(1);
            }
            else if (ItemState() == 1) // if it is on medium action, then go to full
            {
                ItemSetState(2);
                wrenchAnimator.Play("WrenchToolOpenFull");
            }
            else if (ItemState() == 2) // if it is on full size, then go no action
            {
                ItemSetState(0);
                wrenchAnimator.Play("WrenchToolClose");
            }
        }

        void ItemSetState(int setState = 0)
        {
            itemBase.GetSaveData().ItemObsData = setState.ToString();
        }

        int ItemState()
        {
            // int.Parse relies on SetupItem having already written a numeric value.
            return int.Parse(itemBase.GetSaveData().ItemObsData);
        }

        public virtual void OnItemClose()
        {
        }



        void Update()
        {
        }
    }
}
