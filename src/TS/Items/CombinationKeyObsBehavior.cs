/*
 * Three rotating discs on a combination key. Each disc's turn count from 0 to 5 is stored as text
 * in its own save-data slot and shown as 60 degrees per step around local z. SetupItem wires the
 * three click targets, resets every disc, and instantly reapplies the saved angles. A click tweens
 * one disc by 60 degrees, advances its count and plays sfxID. The isRotating flag blocks further
 * clicks until the tween finishes.
 */
using UnityEngine;

namespace TS.Items
{
    public class CombinationKeyObsBehavior : ItemObsBehaviour
    {
        public ItemObsClick rotateClick_1;
        public ItemObsClick rotateClick_2;
        public ItemObsClick rotateClick_3;

        public string sfxID;

        public GameObject[] discBase;

        public CollectableGuiItem itemBase;

        public Quaternion initialBarrelRot;

        /// <summary>
        /// True from a click until Rotate's tween completes.
        /// </summary>
        bool isRotating;

        public override void SetupItem(CollectableGuiItem itemCollectable, System.Action<string> showLetterOrCommentAction)
        {
            // Disc 0's current rest rotation is taken as the base for every disc in ResetRotation.
            initialBarrelRot = discBase[0].transform.localRotation;

            this.itemBase = itemCollectable;

            rotateClick_1?.Setup("Click", OnDiscClicked1);
            rotateClick_1.EnableRootObject(true);

            rotateClick_2?.Setup("Click", OnDiscClicked2);
            rotateClick_2.EnableRootObject(true);

            rotateClick_3?.Setup("Click", OnDiscClicked3);
            rotateClick_3.EnableRootObject(true);


            foreach (var element in EvlatiaExtensions.To(0, 3, 1))
            {
                // When the save data is empty, each slot is seeded with 0 before it is read.
                if (string.IsNullOrEmpty(itemBase.GetSaveData().ItemObsData))
                {
                    ItemSetState(0, element);
                }

                ResetRotation(element);

                // Applies the saved angle without a tween. For example, a state of 3 adds 180
                // degrees on local z.
                ForceRotate(ItemState(element) * 60, discBase[element]);
            }
        }

        void OnDiscClicked1(string arg1)
        {
            if (isRotating)
                return;

            // Set before the tween starts, so a second click during the 0.5 s animation is
            // ignored.
            isRotating = true;

            int id = 0;

            Rotate(60, discBase[id], 0.5f);

            // Wraps 5 back to 0. Six 60-degree steps make a full turn, so the stored count always
            // matches the visible angle.
            ItemSetState((ItemState(id) + 1) % 6, id);

            SFXManagerProxy.Instance.PlaySFX(sfxID, 1f);
        }

        void OnDiscClicked2(string arg1)
        {
            if (isRotating)
                return;

            isRotating = true;

            int id = 1;

            Rotate(60, discBase[id], 0.5f);

            ItemSetState((ItemState(id) + 1) % 6, id);

            SFXManagerProxy.Instance.PlaySFX(sfxID, 1f);
        }

        void OnDiscClicked3(string arg1)
        {
            if (isRotating)
                return;

            isRotating = true;

            int id = 2;

            Rotate(60, discBase[id], 0.5f);

            ItemSetState((ItemState(id) + 1) % 6, id);

            SFXManagerProxy.Instance.PlaySFX(sfxID, 1f);
        }

        void ResetRotation(int index)
        {
            discBase[index].transform.localRotation = initialBarrelRot;
        }

        void Rotate(float angle, GameObject obj, float t = 0.5f)
        {
            LeanTween.rotateAroundLocal(obj, Vector3.forward, angle, t)
                .setOnComplete(() => isRotating = false);
        }

        void ForceRotate(float angle, GameObject obj)
        {
            var euler = obj.transform.localEulerAngles;
            euler.z += angle;
            obj.transform.localEulerAngles = euler;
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
