/*
 * Top panel of the gameplay menu: three tab buttons linked into a left/right navigation ring, a
 * health readout, and the equipped weapon with its magazine count. InitialSetup hooks each button
 * to OnButtonInteraction, which raises OnButtonPressed with the tab index on clicks and forwards
 * every interaction to the MenuView given in Set. Set also copies the health thresholds from the
 * menu data. UpdateHealthVisuals maps health to a status word, colour and heart rate, and
 * SetWeapon subscribes to the equipped weapon's magazine count so the counter follows it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using TS.Items;
using TS;
using TMPro;

public class ViewTopPannelBehaviour : MonoBehaviour
{
    /// <summary>
    /// Tab indices sent through OnButtonPressed and read by SetSelection.
    /// </summary>
    public enum ButtonType
    {
        Item = 0,
        Usable = 1,
        File = 2
    }

    /// <summary>
    /// Compared by UpdateHealthVisuals against the thresholds copied in Set.
    /// </summary>
    public float health = 100f;

    [SerializeField]
    GameObject m_panelItemsParent;
    [SerializeField]
    TopPanelButton m_buttonItem;

    [FormerlySerializedAs("m_buttonUsable")]
    [SerializeField]
    TopPanelButton m_buttonResources;

    [SerializeField]
    TopPanelButton m_buttonFile;

    [SerializeField]
    LeanTweetAnimationHeart heartAnimation;

    [SerializeField]
    Image toraxBox;
    [SerializeField]
    Image weaponImage;
    [SerializeField]
    GridItemItemCount weaponBulletCount;
    [SerializeField]
    TextMeshProUGUI statusText;
    public MultilanguageUIAutotext carolineHealthText;

    public Color fineColor;
    public Color cautionColor;
    public Color dangerColor;


    MenuView m_menuView;


    /// <summary>
    /// Health value last rendered; UpdateHealthVisuals skips all work while health equals it.
    /// </summary>
    float healthCache;

    float playerHealthCautionThreshold;
    float playerHealthDangerThreshold;

    bool isPanelOpen;

    public System.Action<int> OnButtonPressed;

    public NavItemParent navItemReference;
    public NavItemParent itemGridReference;


    public int currentOption;



    CollectableGuiItem m_itemUsed;

    public void InitialSetup()
    {

        m_panelItemsParent.SetActive(false);



        m_buttonItem.OnButtonEvent += delegate (MenuImageButtonBehaviour.ButtonBehaviour behaviour) { this.OnButtonInteraction(behaviour, (int)ViewTopPannelBehaviour.ButtonType.Item); };
        m_buttonResources.OnButtonEvent += delegate (MenuImageButtonBehaviour.ButtonBehaviour behaviour) { this.OnButtonInteraction(behaviour, (int)ViewTopPannelBehaviour.ButtonType.Usable); };
        m_buttonFile.OnButtonEvent += delegate (MenuImageButtonBehaviour.ButtonBehaviour behaviour) { this.OnButtonInteraction(behaviour, (int)ViewTopPannelBehaviour.ButtonType.File); };

        m_buttonItem.InitialSetup();
        m_buttonResources.InitialSetup();
        m_buttonFile.InitialSetup();

        // Down from the top panel leads to the item grid. resolveDestination starts on the Item
        // button and SetSelection keeps it on the chosen tab, which GetOption returns.
        this.navItemReference.SetMovement(new NavReferences { down = itemGridReference });
        this.navItemReference.resolveDestination = m_buttonItem.navButton;

        // Left and right wrap around: Item, Resources and File form a ring, so moving right from
        // File returns to Item.
        this.m_buttonItem.navButton.SetMovement(new NavReferences
        {
            left = this.m_buttonFile.navButton,
            right = this.m_buttonResources.navButton,
            parent = this.navItemReference
        });

        this.m_buttonResources.navButton.SetMovement(new NavReferences
        {
            left = this.m_buttonItem.navButton,
            right = this.m_buttonFile.navButton,
            parent = this.navItemReference
        });

        this.m_buttonFile.navButton.SetMovement(new NavReferences
        {
            left = this.m_buttonResources.navButton,
            right = this.m_buttonItem.navButton,
            parent = this.navItemReference
        });

        this.weaponBulletCount.InitialSetup();
    }


    void Update()
    {

    }

    /// <summary>
    /// Until Set runs, both thresholds are 0.
    /// </summary>
    public void Set(MenuView menuView, GameplayMenuManager.MenuData menuData)
    {
        m_menuView = menuView;

        playerHealthCautionThreshold = menuData.playerHealthCaution;
        playerHealthDangerThreshold = menuData.playerHealthDanger;
    }

    public void Open()
    {
        m_panelItemsParent.SetActive(true);
        isPanelOpen = true;
        UpdateHealthVisuals();
    }

    /// <summary>
    /// Thresholds are exclusive lower bounds. With caution 50 and danger 25, health 60 is FINE at
    /// 80 BPM, 50 is CAUTION at 120, and 25 is DANGER at 160.
    /// </summary>
    public void UpdateHealthVisuals()
    {

        if (this.health == healthCache)
        {
            return;
        }

        healthCache = this.health;

        if (this.health > playerHealthCautionThreshold)
        {
            statusText.text = "FINE";
            statusText.color = fineColor;
            heartAnimation.BPM = 80;
        }
        else if (this.health > playerHealthDangerThreshold)
        {
            statusText.text = "CAUTION";
            statusText.color = cautionColor;
            heartAnimation.BPM = 120;
        }
        else
        {
            statusText.text = "DANGER";
            statusText.color = dangerColor;
            heartAnimation.BPM = 160;
        }
        carolineHealthText.Setup(statusText.text);

    }

    /// <summary>
    /// Unsubscribes from the weapon's magazine event before hiding the panel.
    /// </summary>
    public void Close()
    {

        RemoveItemOnUse();
        isPanelOpen = false;
        m_panelItemsParent.SetActive(false);
    }



    /// <summary>
    /// Highlights only the chosen tab and points navItemReference at it; a value outside 0 to 2
    /// only changes currentOption.
    /// </summary>
    public void SetSelection(int buttonSelected)
    {
        currentOption = buttonSelected;
        switch ((ButtonType)buttonSelected)
        {
            case (ButtonType.Item):
                m_buttonItem.EnablePressedMenu(true);
                m_buttonResources.EnablePressedMenu(false);
                m_buttonFile.EnablePressedMenu(false);
                navItemReference.resolveDestination = m_buttonItem.navButton;
                break;
            case (ButtonType.Usable):
                m_buttonItem.EnablePressedMenu(false);
                m_buttonResources.EnablePressedMenu(true);
                m_buttonFile.EnablePressedMenu(false);
                navItemReference.resolveDestination = m_buttonResources.navButton;

                break;
            case (ButtonType.File):
                m_buttonItem.EnablePressedMenu(false);
                m_buttonResources.EnablePressedMenu(false);
                m_buttonFile.EnablePressedMenu(true);
                navItemReference.resolveDestination = m_buttonFile.navButton;
                break;
        }
    }


    public void Reset()
    {

        RemoveItemOnUse();
        m_panelItemsParent.SetActive(false);
        m_buttonItem.Reset();
        m_buttonResources.Reset();
        m_buttonFile.Reset();
    }

    /// <summary>
    /// Only clicks raise OnButtonPressed, but every behaviour is forwarded to the MenuView.
    /// </summary>
    private void OnButtonInteraction(MenuImageButtonBehaviour.ButtonBehaviour buttonBehaviour, int buttonNumber)
    {
        if (buttonBehaviour == MenuImageButtonBehaviour.ButtonBehaviour.PointerClick)
        {
            OnButtonPressed?.Invoke(buttonNumber);
        }
        this.m_menuView?.InternalUserInteractionTriggered(buttonBehaviour, this);
    }


    /// <summary>
    /// Drops the magazine listener of any previous weapon first, so only one weapon drives the
    /// counter. The listener and counter are enabled only when MagazineMaxRounds is above 0, yet
    /// the round count is set either way. A null weapon hides the image and the counter.
    /// </summary>
    internal void SetWeapon(CollectableGuiItem equippedWeapon)
    {

        RemoveItemOnUse();


        if (equippedWeapon != null)
        {
            m_itemUsed = equippedWeapon;

            weaponImage.sprite = equippedWeapon.UiSprite;
            weaponImage.enabled = true;

            if (equippedWeapon.WeaponHelper.MagazineMaxRounds > 0)
            {
                m_itemUsed.WeaponHelper.EventcurrMagazineCount += OnCurrMagazineCountChange;
                weaponBulletCount.Enable(true);
            }

            int roundCount = equippedWeapon.WeaponHelper.currMagazineCount;
            SetCurrWeaponRoundCount(roundCount);

        }
        else
        {
            RemoveItemOnUse();


            weaponBulletCount.Enable(false);
            weaponImage.enabled = false;
        }

    }

    /// <summary>
    /// Removes the magazine handler from the last weapon set, if any.
    /// </summary>
    void RemoveItemOnUse()
    {

        if (m_itemUsed == null) { return; }

        m_itemUsed.WeaponHelper.EventcurrMagazineCount -= OnCurrMagazineCountChange;
    }


    void SetCurrWeaponRoundCount(int count)
    {
        weaponBulletCount.SetValue(count);
    }


    void OnCurrMagazineCountChange(int currCount)
    {
        SetCurrWeaponRoundCount(currCount);
    }

    public void AllowHeartBeat(bool value)
    {
        heartAnimation.AllowHeartBeat(value);
    }

    public INavItem GetOption()
    {
        return navItemReference.resolveDestination;
    }
}
