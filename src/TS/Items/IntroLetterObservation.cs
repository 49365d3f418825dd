/*
 * Observation view for an item that only keeps the collectable and switches its clickable model
 * on; it reads and writes no state.
 */
namespace TS.Items
{
    public class IntroLetterObservation : ItemObsBehaviour
    {
        public Puzzle3DModelInteractuable clickable;
        public CollectableGuiItem itemBase;

        public override void SetupItem(CollectableGuiItem itemCollectable, System.Action<string> showLetterOrCommentAction)
        {
            this.itemBase = itemCollectable;
            clickable.SetActive(true);
        }
    }
}
