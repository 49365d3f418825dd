/*
 * Examine panel built on ViewBaseItemInteraction that shows an item's 3D object and text. It
 * exposes callbacks for clicks on the 3D image, completed item puzzles and the close button. Set
 * wires the rotating image's click to On3DImagePressed, and OpenPanel routes the 3D object's
 * puzzle completion to OnItemPuzzleCompleted. Reset clears all three callbacks, so listeners must
 * subscribe again after each reset.
 */
using TS.Items;
using UnityEngine;

public class ViewExaminateMenu : ViewBaseItemInteraction
{


    bool m_closeButtonEnabled = true;

    public System.Action On3DImagePressed;

    public System.Action<string>  OnItemPuzzleCompleted;

    public System.Action OnViewCloseButton;
    public override void Set(MenuView menuView)
    {
        base.Set(menuView);
        m_imageViewRotation.OnImageClicked = OnImage3DClicked;
    }

    /// <summary>
    /// Resets the 3D object and hides the items parent directly, without calling base.Reset.
    /// </summary>
    public override void Reset()
    {
        m_gui3DObject.ResetItem();
        m_panelItemsParent.SetActive(false);

        this.On3DImagePressed = null;
        OnItemPuzzleCompleted = null;
        this.OnViewCloseButton = null;
    }

    public void OpenPanel(string itemId, string itemText, CollectableGuiItem item, GameObject objectPrefab, object payload, System.Action onOpenReady = null)
    {
        m_gui3DObject.OnPuzzleItemCompleted = OnPuzzleCompleded;
        Open(itemText, objectPrefab, item, onOpenReady);
    }

    public void OnPuzzleCompleded(string itemId)
    {
        OnItemPuzzleCompleted?.Invoke(itemId);

    }

    /// <summary>
    /// Only a pointer click closes the panel, and the close callback fires before Close runs.
    /// </summary>
    void OnButtonClose(MenuImageButtonBehaviour.ButtonBehaviour buttonBehaviour)
    {
        Debug.Log("ViewExaminateMenu -> OnButtonClose A");
        if (buttonBehaviour == MenuImageButtonBehaviour.ButtonBehaviour.PointerClick) {
            Debug.Log("ViewExaminateMenu -> OnButtonClose B");
            OnViewCloseButton?.Invoke();
            Close();
        }
    }



    void OnButtonInteraction(MenuImageButtonBehaviour.ButtonBehaviour buttonBehaviour, string buttonName)
    {

        m_menuView?.InternalUserInteractionTriggered(buttonBehaviour, this);
    }
    void OnImage3DClicked()
    {
        On3DImagePressed?.Invoke();
    }


    public override void HideNoLetterItems( bool hide = true)
    {
        base.HideNoLetterItems(hide);
    }


    public void SetViewCloseButton(bool set)
    {
        m_closeButtonEnabled = set;
    }

    public void SetItemClickEvaluationAction(ExternalEvaluation extEval) {
        m_gui3DObject.SetItemClickEvaluationAction(extEval);
    }

}
