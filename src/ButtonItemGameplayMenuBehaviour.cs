/*
 * Drives one slot of the inventory grid. It shows an item's sprite, stack count, magazine count
 * and equipped marker. It also turns events from its MenuImageButtonBehaviour into hover, selected
 * and combining borders. ResetAndFillGrid in ViewItemGridBehaviour calls SetItemGridBehaviour on
 * each slot before InitialSetup; the slot is then filled with SetItemData or AddItemWithAnimation
 * and emptied with Reset. A click marks the slot pressed and reports it to the grid through
 * SetItemMenu, while hovering writes the item's interactable ID to the grid's bottom text. isSet
 * gates all pointer handling, so empty slots ignore input.
 */
using System;
using Sirenix.OdinInspector;
using TS.Items;
using UnityEngine;
using UnityEngine.UI;


public class ButtonItemGameplayMenuBehaviour : MonoBehaviour
{
    [SerializeField] private Image m_borderImage;
    [SerializeField] private Image m_selectedBorderImage;
    [SerializeField] private Image m_combiningBorderImage;
    [SerializeField] private MenuImageButtonBehaviour m_buttonBehaviour;
    [SerializeField] private RectTransform m_parentableMenuOptionTransform;

    [SerializeField] private Image m_itemImage;
    [SerializeField] private Image TopPanelWeaponReference;
    [SerializeField] private GameObject m_itemEquippedObject;

    [SerializeField] private GridItemItemCount m_itemCount;
    [SerializeField] private GridItemItemCount m_weaponClipCount;
    private ViewItemGridBehaviour m_viewItemGridBehaviour;

    public NavItemButton navButton;
    private CollectableGuiItem m_itemData;
    public CollectableGuiItem ItemData => m_itemData;
    /// <summary>
    /// Written by both SelectButton and HoverButton, so it holds whichever of the two ran last.
    /// </summary>
    public bool isSelected;
    public bool isPressed;
    /// <summary>
    /// True only while SetItemData holds a non-null item; OnButtonEvents returns early on every
    /// event while it is false.
    /// </summary>
    public bool isSet;
    public bool isCombining;

    private Vector3 initialItemImageSize;
    /// <summary>
    /// Add-animation state: while isAddingAnimation is set, Update grows the item image from scale
    /// 0 to 1 over AddingAnimationTime seconds, timed by AddingAnimationTimer.
    /// </summary>
    private bool isAddingAnimation = false;
    private float AddingAnimationTimer = 0.0f;
    private float AddingAnimationTime = 0.5f;

    /// <summary>
    /// Update invokes this once, when the add animation's timer reaches AddingAnimationTime.
    /// </summary>
    private Action OnAddAnimationReady;
    private GameObject m_ownGO;

    public void InitialSetup()
    {
        // Cached so OnDestroy can cancel the tweens running on this object.
        m_ownGO = gameObject;
        EnableHoverBorder(false);
        EnableSelectedBorder(false);
        EnableCombiningBorder(false);

        m_buttonBehaviour.ButtonBehaviourEvent += OnButtonEvents;
        // Reset uses the counters before their own InitialSetup runs; this works because
        // GridItemItemCount.Enable fetches its text component lazily, and the counters'
        // InitialSetup then hides them again.
        Reset();

        m_itemCount.InitialSetup();
        m_weaponClipCount.InitialSetup();

        // Starts endless pulses on both borders, the hover border toward 1.1x and the selected
        // border toward 1.2x; they scale the border objects even while the border images are
        // disabled.
        AnimationScale(m_borderImage.gameObject, new Vector3(1, 1, 1) * 1.1f, 0.1f, 1f);
        AnimationScale(m_selectedBorderImage.gameObject, new Vector3(1, 1, 1) * 1.2f, 0.1f, 1f);
    }

    private void OnDestroy()
    {
        // Tweens are cancelled here because AnimationScale re-arms itself from its own completion
        // callback and would otherwise keep running.
        if (m_ownGO != null)
        {
            LeanTween.cancel(m_ownGO);
        }

        if (m_borderImage.gameObject != null)
        {
            LeanTween.cancel(m_borderImage.gameObject);
        }

        if (m_selectedBorderImage.gameObject != null)
        {
            LeanTween.cancel(m_selectedBorderImage.gameObject);
        }

        // Removes this handler from the button's event so the button no longer calls into this
        // slot.
        if (m_buttonBehaviour)
        {
            m_buttonBehaviour.ButtonBehaviourEvent -= OnButtonEvents;
        }

        m_viewItemGridBehaviour = null;
        m_borderImage = null;
        m_selectedBorderImage = null;
        navButton = null;
        OnAddAnimationReady = null;
        m_itemData = null;
        m_combiningBorderImage = null;
        m_itemImage = null;
        m_buttonBehaviour = null;
        m_ownGO = null;
        m_itemCount = null;
        m_weaponClipCount = null;
        TopPanelWeaponReference = null;
        m_itemEquippedObject = null;
    }

    /// <summary>
    /// Ping-pongs the object toward the target scale with a cubic ease-in after the delay;
    /// onComplete calls this method again with the same arguments, so the pulse repeats until the
    /// tween is cancelled.
    /// </summary>
    private void AnimationScale(GameObject go, Vector3 to, float time, float delay)
    {
        LeanTween.scale(go, to, time)
            .setLoopPingPong(1)
            .setEaseInCubic()
            .setDelay(delay)
            .setOnComplete(() =>
            {
                AnimationScale(go, to, time, delay);
            });
    }

    private void Update()
    {
        if (isAddingAnimation)
        {
            AddingAnimationTimer += Time.deltaTime;
            if (AddingAnimationTimer < AddingAnimationTime)
            {
                // Linear growth: with the 0.5 s duration, 0.25 s in gives val = 0.5 and a scale of
                // (0.5, 0.5, 0.5).
                float val = AddingAnimationTimer / AddingAnimationTime;
                if (val > 1.0f)
                {
                    val = 1.0f;
                }

                m_itemImage.rectTransform.localScale = new Vector3(val, val, val);
            }
            else
            {
                // The image snaps to full size and the flag is cleared before the callback runs,
                // so the callback fires only once per add.
                m_itemImage.rectTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                isAddingAnimation = false;
                OnAddAnimationReady?.Invoke();
            }
        }
    }

    private void OnButtonEvents(MenuImageButtonBehaviour.ButtonBehaviour buttonBehaviour)
    {
        if (!isSet)
        {
            return;
        }

        switch (buttonBehaviour)
        {
            // MenuImageButtonBehaviour raises PointerEnter for both mouse hover and navigation
            // selection, so both play the highlight sound and show the hover border.
            case MenuImageButtonBehaviour.ButtonBehaviour.PointerEnter:
                SFXManagerProxy.Instance.PlayMonolithicSFXConditional(
                    "MenuSFX_MenuClickHighlight",
                    "MenuSFX_MenuClick",
                    "MenuHighlight",
                    1f,
                    false,
                    1.0f,
                    null,
                    true);

                HoverButton(true);
                break;
            case MenuImageButtonBehaviour.ButtonBehaviour.PointerExit:
                HoverButton(false);
                break;
            // Clicks come from MenuImageButtonBehaviour.clickBottleNeck, which raises PointerExit
            // right after PointerClick. The hover border and bottom text are therefore cleared
            // again, while the selected border stays on.
            case MenuImageButtonBehaviour.ButtonBehaviour.PointerClick:
                SFXManagerProxy.Instance.PlayMonolithicSFX("MenuSFX_MenuClick", "MenuClick");
                SelectButton(true);
                EnablePressedMenu(true);
                break;
        }
    }

    /// <summary>
    /// Clears every visual state: the selected, hover and combining borders and the pressed flag.
    /// The grid's DeselectAllButtons calls this on each slot.
    /// </summary>
    public void DeselectButton()
    {
        SelectButton(false);
        HoverButton(false);
        CombineButton(false);
        EnablePressedMenu(false);
    }

    private void SelectButton(bool select = true)
    {
        isSelected = select;
        EnableSelectedBorder(select);
    }

    public void ForceSelectedButton()
    {
        SelectButton(true);
    }

    /// <summary>
    /// Only the true branch reads m_itemData, and OnButtonEvents reaches it only after the isSet
    /// check; false calls send the fixed EmptyString text ID.
    /// </summary>
    private void HoverButton(bool select = true)
    {
        if (m_viewItemGridBehaviour)
        {
            m_viewItemGridBehaviour.SetBottomTextID(select ? m_itemData.ItemBase.interactableID : "EmptyString");
        }
        else
        {
            Debug.Log($"NoViewBehaviour");
        }

        isSelected = select;
        EnableHoverBorder(select);
    }

    public void CombineButton(bool select = true)
    {
        isCombining = select;
        EnableCombiningBorder(select);
    }

    private void EnableHoverBorder(bool enable = true)
    {
        if (m_borderImage != null)
        {
            m_borderImage.enabled = enable;
        }
    }

    private void EnableSelectedBorder(bool enable = true)
    {
        if (m_selectedBorderImage != null)
        {
            m_selectedBorderImage.enabled = enable;
        }
    }

    private void EnableCombiningBorder(bool enable = true)
    {
        if (m_combiningBorderImage != null)
        {
            m_combiningBorderImage.enabled = enable;
        }
    }

    /// <summary>
    /// Only enabling reports to the grid, where SetItemMenu records this slot as the open one;
    /// disabling just clears isPressed.
    /// </summary>
    private void EnablePressedMenu(bool enable = true)
    {
        isPressed = enable;
        if (enable)
        {
            m_viewItemGridBehaviour?.SetItemMenu(this);
        }
    }

    public void SetItemGridBehaviour(ViewItemGridBehaviour viewItemBehaviour)
    {
        m_viewItemGridBehaviour = viewItemBehaviour;
    }

    /// <summary>
    /// Called by the grid's CloseItemMenu. It hides the selected border and clears isPressed, but
    /// leaves the hover and combining borders as they are.
    /// </summary>
    public void CloseButton()
    {
        EnablePressedMenu(false);
        SelectButton(false);
    }

    /// <summary>
    /// Returns the slot to its empty state: input gated off, counters hidden and zeroed, equipped
    /// marker off and any add animation stopped. It leaves m_itemData and the item image unchanged;
    /// SetItemData(null) clears those.
    /// </summary>
    public void Reset()
    {
        isSet = false;
        CloseButton();
        SetWeaponEquipped(false);

        isAddingAnimation = false;
        AddingAnimationTimer = 0.0f;

        m_itemCount.Enable(false);
        m_weaponClipCount.Enable(false);

        m_itemCount.SetValue(0);
        m_weaponClipCount.SetValue(0);
    }

    public void SetItemData(CollectableGuiItem itemData)
    {
        // Resetting the scale to 1 makes a slot left mid-animation show the new item at full size.
        // AddItemWithAnimation sets its flag before calling here, so Update overrides this scale
        // on the next frame.
        m_itemImage.rectTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        if (itemData != null)
        {
            isSet = true;
            m_itemImage.enabled = true;
            m_itemImage.sprite = itemData.UiSprite;
            m_itemData = itemData;

            if (itemData.IsWeapon)
            {
                // The clip counter is shown only when MagazineMaxRounds is zero or more, but its
                // value is written either way.
                if (itemData.WeaponHelper.MagazineMaxRounds >= 0)
                {
                    m_weaponClipCount.Enable(true);
                }

                int clipsLeft = itemData.WeaponHelper.currMagazineCount;
                m_weaponClipCount.SetValue(clipsLeft);
                // The equipped marker is only turned on here; Reset is what turns it off.
                if (itemData.IsWeaponEquipped)
                {
                    SetWeaponEquipped(true);
                }
            }

            if (itemData.IsStackeable)
            {
                m_itemCount.Enable(true);
                m_itemCount.SetValue(itemData.Count);
            }
            else
            {
                m_itemCount.Enable(false);
            }
        }
        else
        {
            isSet = false;
            m_itemData = null;
            m_itemImage.enabled = false;
        }
    }

    /// <summary>
    /// The animation starts from whatever AddingAnimationTimer holds, and Reset is what zeroes it.
    /// ViewItemGridBehaviour.AddNewItem calls this on the first slot whose isSet is false.
    /// </summary>
    public void AddItemWithAnimation(CollectableGuiItem itemData, Action onAnimationReady = null)
    {
        OnAddAnimationReady = onAnimationReady;
        isAddingAnimation = true;
        SetItemData(itemData);
    }

    public void SetWeaponEquipped(bool equip)
    {
        m_itemEquippedObject.SetActive(equip);
    }
}
