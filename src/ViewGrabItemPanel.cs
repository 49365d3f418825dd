/*
 * Panel for offering a picked-up item: it reuses the base item display and adds an accept button
 * whose clicks raise OnGrabAccepted(true). InitialSetup subscribes to the button before
 * initializing it. Reset and Open both reactivate the button row that HideOptionButtons hides.
 */
using TS.Items;
using UnityEngine;

public class ViewGrabItemPanel : ViewBaseItemInteraction {
    [SerializeField]
    private GameObject m_buttonsParent;

    [SerializeField]
    public TopPanelButton m_acceptItemButton;

    public System.Action<bool> OnGrabAccepted;

    public override void InitialSetup() {
        m_acceptItemButton.OnButtonEvent += (buttonAction) => {
            OnButtonPressed("Accept", buttonAction);
        };


        m_acceptItemButton.InitialSetup();
    }

    public override void Reset() {
        base.Reset();
        m_buttonsParent.SetActive(true);
    }

    public override void Open(string itemText, GameObject objectPrefab, CollectableGuiItem item, System.Action onOpenReady = null) {

        base.Open(itemText, objectPrefab, item, onOpenReady);
        m_buttonsParent.SetActive(true);



    }

    void OnButtonInteraction(MenuImageButtonBehaviour.ButtonBehaviour buttonBehaviour, string buttonName) {

        m_menuView?.InternalUserInteractionTriggered(buttonBehaviour, this);
    }

    /// <summary>
    /// Any behaviour other than PointerClick is ignored; a click maps the button name to the
    /// accepted flag.
    /// </summary>
    void OnButtonPressed(string button, MenuImageButtonBehaviour.ButtonBehaviour buttonAction) {

        if (buttonAction != MenuImageButtonBehaviour.ButtonBehaviour.PointerClick) {
            return;
        }

        switch (button) {
            case "Accept":
                OnGrabAccepted?.Invoke(true);
                break;
            case "Reject":
                OnGrabAccepted?.Invoke(false);
                break;
                
        }
    }

    public void HideOptionButtons() {
        m_buttonsParent.SetActive(false);
    }

}
