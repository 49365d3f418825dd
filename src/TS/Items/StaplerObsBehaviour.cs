/*
 * A stapler whose lock toggles between 0 (locked) and 1 (unlocked), stored in save-data slot 0.
 * SetupItem restores the pose almost instantly by playing its animation at 90 percent. A click
 * plays the opposite animation, flips the state, and hides the clicker for a second.
 */
using UnityEngine;

namespace TS.Items
{
    public class StaplerObsBehaviour : ItemObsBehaviour
    {
        public ItemObsClick lockClicker;
        public Animator staplerAnim;
        public CollectableGuiItem itemBase;

        public override void SetupItem(CollectableGuiItem itemCollectable, System.Action<string> showLetterOrCommentAction)
        {
            this.itemBase = itemCollectable;

            lockClicker?.Setup("Click", OnLockClicked);
            lockClicker.EnableRootObject(true);

            if (string.IsNullOrEmpty(itemBase.GetSaveData().ItemObsData))
            {
                ItemSetState(0);
            }

            if (ItemState() == 0)
            {
                staplerAnim.Play("StaplerLock", 0, 0.9f);
            }
            else if (ItemState() == 1)
            {
                staplerAnim.Play("StaplerUnlock", 0, 0.9f);
            }
        }

        void OnLockClicked(string arg1)
        {
            // The clicker stays hidden until OnLockAnimComplete, which Invoke calls by name one
            // second later.
            lockClicker.EnableRootObject(false);

            if (ItemState() == 0)
            {
                staplerAnim.Play("StaplerUnlock");
                ItemSetState(1);
            }
            else if (ItemState() == 1)
            {
                ItemSetState(0);
                staplerAnim.Play("StaplerLock");
            }
            else
            {
                Debug.LogError("wrong state : " + ItemState());
            }

            Invoke("OnLockAnimComplete", 1f);
        }

        void OnLockAnimComplete()
        {
            lockClicker.EnableRootObject(true);
        }

        void ItemSetState(int setState = 0)
        {
            itemBase.GetSaveData().SetObsDataOnIndex(0, setState.ToString());
        }

        /// <summary>
        /// A missing or non-numeric slot reads as 0.
        /// </summary>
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
