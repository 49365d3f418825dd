/*
 * Shows a battery as empty or full from a 0/1 state kept as text in the item's save data. Clicks
 * on its commentary hotspots show a comment chosen by that state. SetupItem first normalizes the
 * stored text to a valid number. It then switches the matching mesh and wires each hotspot to
 * ShowCommentary.
 */
using Sirenix.Utilities;
using System;

namespace TS.Items
{
    public class BatteryObsBehaviour : ItemObsBehaviour
    {
        public UnityEngine.GameObject emptyBattery;
        public UnityEngine.GameObject fullBattery;
        [UnityEngine.SerializeField]
        public CollectableGuiItem itemBase;
        public ItemObservationBase.DictionaryObsClick CommentaryLetterA;
        private Action<string> m_showLetterOrCommentAction;

        public override void SetupItem(CollectableGuiItem itemCollectable, Action<string> showLetterOrCommentAction)
        {
            base.SetupItem(itemCollectable, showLetterOrCommentAction);
            this.itemBase = itemCollectable;
            this.m_showLetterOrCommentAction = showLetterOrCommentAction;

            // Empty data is seeded with "0" so the parse below finds a number.
            if (String.IsNullOrEmpty(itemBase.GetSaveData().ItemObsData))
            {
                ItemSetState(0);
            }

            int lamState = 0;
            bool succeeded = int.TryParse(itemBase.GetSaveData().ItemObsData, out lamState);
            if (!succeeded)
                ItemSetState(0);

			UnityEngine.Debug.Log("battery state: " + lamState);

			// Out-of-range values are written back clamped: "5" becomes "1" and "-2" becomes "0".
			// The mesh choice below then reads the corrected value.
			if (lamState < 0)
                ItemSetState(0);

            if (lamState > 1)
                ItemSetState(1);

            if (ItemState() == 0)
            {
                emptyBattery.SetActive(true);
                fullBattery.SetActive(false);
            }
            else if (ItemState() == 1)
            {
                emptyBattery.SetActive(false);
                fullBattery.SetActive(true);
            }

            // Each dictionary key is passed to its click target's Setup with ShowCommentary as the
            // callback. Null entries are skipped.
            if (CommentaryLetterA != null)
                CommentaryLetterA.ForEach(q => q.Value?.Setup(q.Key, ShowCommentary));
        }

        void ShowCommentary(string id)
        {
            if (ItemState() == 0)
            {
                m_showLetterOrCommentAction.Invoke("Battery_noCharge");
            }
            else if (ItemState() == 1)
            {
                m_showLetterOrCommentAction.Invoke("Battery_charged");
            }
        }

        void ItemSetState(int setState = 0)
        {
            itemBase.GetSaveData().ItemObsData = setState.ToString();
        }

        /// <summary>
        /// int.Parse relies on SetupItem having already written a numeric value.
        /// </summary>
        int ItemState()
        {
            return int.Parse(itemBase.GetSaveData().ItemObsData);
        }
    }
}
