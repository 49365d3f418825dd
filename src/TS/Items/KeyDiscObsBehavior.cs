/*
 * Four key discs, each turned in 90-degree steps around local up. The step count from 0 to 3 is
 * stored per disc in its own save-data slot. SetupItem wires the four click targets, resets every
 * disc to identity, and then reapplies the saved angles. Each click tweens one disc by 90 degrees
 * over 0.5 s, advances its count and plays defaultSFX. No guard blocks clicks while a tween is
 * running.
 */
using UnityEngine;

namespace TS.Items
{
    public class KeyDiscObsBehavior : ItemObsBehaviour
    {
        public ItemObsClick rotateClick_1;
        public ItemObsClick rotateClick_2;
        public ItemObsClick rotateClick_3;
        public ItemObsClick rotateClick_4;

        public string defaultSFX = "DiscKeyTurnZoom";

        public GameObject[] discBase;

        public CollectableGuiItem itemBase;

        public override void SetupItem(CollectableGuiItem itemCollectable, System.Action<string> showLetterOrCommentAction)
        {
            this.itemBase = itemCollectable;

            rotateClick_1?.Setup("Click", OnDiscClicked1);
            rotateClick_1.EnableRootObject(true);

            rotateClick_2?.Setup("Click", OnDiscClicked2);
            rotateClick_2.EnableRootObject(true);

            rotateClick_3?.Setup("Click", OnDiscClicked3);
            rotateClick_3.EnableRootObject(true);

            rotateClick_4?.Setup("Click", OnDiscClicked4);
            rotateClick_4.EnableRootObject(true);

            foreach (var element in EvlatiaExtensions.To(0, 4, 1))
            {
                // When the save data is empty, each slot is seeded with 0 before the restore reads
                // it.
                if (string.IsNullOrEmpty(itemBase.GetSaveData().ItemObsData))
                {
                    ItemSetState(0, element);
                }

                ResetRotation(element);

                // The saved angle is applied when a 0.1 s value tween completes, not right away.
                // The disc therefore sits at identity for that moment.
                LeanTween.value(gameObject, 0, 1, 0.1f)
                    .setOnComplete(() =>
                    {
                        // A duration of 0 makes the restore effectively instant. For example, a
                        // state of 2 turns the disc by 180 degrees.
                        Rotate(ItemState(element)*90, discBase[element], 0f);
                    });
            }
        }

        void OnDiscClicked1(string arg1)
        {
            int id = 0;

            Rotate(90, discBase[id], 0.5f);

            // Wraps 3 back to 0. Four 90-degree steps make a full turn, matching the visible
            // angle.
            ItemSetState((ItemState(id) + 1) % 4, id);

            SFXManagerProxy.Instance.PlaySFX(defaultSFX, 1f);
        }

        void OnDiscClicked2(string arg1)
        {
            int id = 1;

            Rotate(90, discBase[id], 0.5f);

            ItemSetState((ItemState(id) + 1) % 4, id);

            SFXManagerProxy.Instance.PlaySFX(defaultSFX, 1f);
        }

        void OnDiscClicked3(string arg1)
        {
            int id = 2;

            Rotate(90, discBase[id], 0.5f);

            ItemSetState((ItemState(id) + 1) % 4, id);

            SFXManagerProxy.Instance.PlaySFX(defaultSFX, 1f);
        }

        void OnDiscClicked4(string arg1)
        {
            int id = 3;

            Rotate(90, discBase[id], 0.5f);

            ItemSetState((ItemState(id) + 1) % 4, id);

            SFXManagerProxy.Instance.PlaySFX(defaultSFX, 1f);
        }

        void ResetRotation(int index)
        {
            discBase[index].transform.localRotation = Quaternion.identity;
        }

        void Rotate(float angle, GameObject obj, float t = 0.5f)
        {
            LeanTween.rotateAroundLocal(obj, Vector3.up, angle, t);
        }

        void ItemSetState(int setState = 0, int index = 0)
        {
            itemBase.GetSaveData().SetObsDataOnIndex(index, setState.ToString());
        }

        /// <summary>
        /// A missing or non-numeric slot reads as 0.
        /// </summary>
        int ItemState(int index)
        {

            string stateString = itemBase.GetSaveData().GetObsDataOnIndex(index);

            int stateInt = 0;

            if (int.TryParse(stateString, out stateInt))
            {
                return stateInt;
            }

            return 0;
        }
    }
}
