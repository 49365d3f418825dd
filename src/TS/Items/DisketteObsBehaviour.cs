/*
 * A diskette with two interactions. The lock toggles between 0 (locked) and 1 (unlocked), kept in
 * save-data slot 0, and plays the matching animation. The slide plays a hint on animator layer 1,
 * waits hintTime, hides the hint, and a second later makes its clicker available again.
 */
using UnityEngine;

namespace TS.Items
{
    public class DisketteObsBehaviour : ItemObsBehaviour
    {
        public ItemObsClick slideClicker;
        public ItemObsClick lockClicker;
        public Animator disketteAnimator;
        public CollectableGuiItem itemBase;

        public override void SetupItem(CollectableGuiItem itemCollectable, System.Action<string> showLetterOrCommentAction)
        {
            this.itemBase = itemCollectable;

            slideClicker?.Setup("Click", OnSlideClicked);
            slideClicker.EnableRootObject(true);

            lockClicker?.Setup("Click", OnLockClicked);
            lockClicker.EnableRootObject(true);

            if (string.IsNullOrEmpty(itemBase.GetSaveData().ItemObsData))
            {
                ItemSetState(0);
            }

            if (ItemState() == 0)
            {
                // A normalized time of 0.9 starts the state near its end, so a restored item shows
                // its pose almost at once instead of replaying the motion.
                disketteAnimator.Play("DisketteLocked", 0, 0.9f);
            }
            else if (ItemState() == 1)
            {
                disketteAnimator.Play("DisketteUnlocked", 0, 0.9f);
            }
        }

        void OnLockClicked(string arg1)
        {
            if (ItemState() == 0)
            {
                disketteAnimator.Play("DisketteUnlocked");
                ItemSetState(1);
            }
            else if (ItemState() == 1)
            {
                ItemSetState(0);
                disketteAnimator.Play("DisketteLocked");
            }
            else
            {
                // Only reached if ItemState returns a value other than 0 or 1.
                Debug.LogError("wrong state : " + ItemState());
            }
        }

        public float hintTime = 3f;

        void OnSlideClicked(string arg1)
        {
            // The slide clicker is hidden so the hint cannot restart until OnHideHintAnimComplete
            // brings it back.
            slideClicker.gameObject.SetActive(false);

            disketteAnimator.Play("DisketteShowHint", 1);
            // Invoke finds the method by name, so renaming OnShowHintAnimComplete breaks the
            // chain. With hintTime 3, the hint hides after 3 s and the clicker returns 1 s after
            // that.
            Invoke("OnShowHintAnimComplete", hintTime);
        }

        void OnShowHintAnimComplete()
        {
            disketteAnimator.Play("DisketteHideHint", 1);
            Invoke("OnHideHintAnimComplete", 1f);
        }

        void OnHideHintAnimComplete()
        {
            slideClicker.gameObject.SetActive(true);
        }

        void ItemSetState(int setState = 0)
        {
            itemBase.GetSaveData().SetObsDataOnIndex(0, setState.ToString());
        }

        int ItemState()
        {
            string stateString = itemBase.GetSaveData().GetObsDataOnIndex(0);

            int stateInt = 0;

            if (int.TryParse(stateString, out stateInt))
            {
                return stateInt;
            }

            return 0;
        }
    }
}
