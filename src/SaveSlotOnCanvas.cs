using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SaveSlotOnCanvas : MonoBehaviour
{

    private string m_locationSlotPrefix = "UI_SAVE_SLOTPREFIX";

    private PersistentData.SaveSlotInfo m_slotInfo;

    //Activa si el save no esta vacio.
    public GameObject ParentFull;

    //Activa si el save esta vacio, pero se puede generar un nuevo save nuevo.
    public GameObject ParentEmpty;

    //Texto de la fecha que se guardo la partida (Ejemplo: 2023-09-30 14:05:10) (Formato YYYY-MM-DD  HH:MM:SS) (24hr)
    public TextMeshProUGUI TimeStamp;

    //Texto del nombre del punto de guardado (Ejemplo: Incineradora)
    public TextMeshProUGUI SaveName;

    //Texto de el tiempo jugado (Ejemplo: 12:03:34s) (Formato HH-MM-SS Segundos)
    public TextMeshProUGUI GameTime;

    //El numero del slot (ejemplo: Slot 1)
    public TextMeshProUGUI SlotNumber;

    //El numero del slot si el slot esta vacio (ejemplo: Slot 1)
    public TextMeshProUGUI EmptySlotText;

    //La imagen del slot
    public Image SaveImage;
    public string slotName;

    public Action<string> OnButtonPress;
    ItemOptionMenuButtonBehaviour itemOption;

    public NavItemButton NavItem;

    private void OnDestroy()
    {
        m_slotInfo = null;
        ParentFull = null;
        ParentEmpty = null;
        TimeStamp = null;
        SaveName = null;
        GameTime = null;
        SlotNumber = null;
        EmptySlotText = null;
        SaveImage = null;
        slotName = null;
        m_locationSlotPrefix = null;
        OnButtonPress = null;
        itemOption = null;
        NavItem = null;
    }

    public INavItem GetNavItem()
    {
        return NavItem;
    }

    /// <summary>
    /// The button callback is rebound on every call; that is harmless because SetButton replaces
    /// the previous one.
    /// </summary>
    public void SetData(PersistentData.SaveSlotInfo saveSlotInfo)
    {
        itemOption = GetComponent<ItemOptionMenuButtonBehaviour>();
        itemOption.SetButton("", "", OnButtonPressed);
        m_slotInfo = saveSlotInfo;

        if (saveSlotInfo.isEmpty)
        {
            ParentFull.SetActive(false);
            ParentEmpty.SetActive(true);
        }
        else
        {
            // Localised prefix; falls back to "Slot " when the key has no translation.
            string sLocationInfo = MultilanguageUIManager.GetTextInCurrentLang(m_locationSlotPrefix);
            if (string.IsNullOrEmpty(sLocationInfo))
            {
                sLocationInfo = "Slot ";
            }

            // The separator space is added again, so the fallback gives "Slot  2" with two spaces.
            SlotNumber.SetText(sLocationInfo + " " + slotName);
            ParentFull.SetActive(true);
            ParentEmpty.SetActive(false);

            TimeStamp.text = m_slotInfo.date;
            SaveName.text = m_slotInfo.savePointName;
            GameTime.text = m_slotInfo.playedTime;

            // With no image the previous sprite is kept.
            if(m_slotInfo.saveImage != null)
                SaveImage.sprite = m_slotInfo.saveImage;
        }
    }

    /// <summary>
    /// Reports the slot's saveSlotName, not the string passed in by the button.
    /// </summary>
    void OnButtonPressed(string data)
    {
        OnButtonPress?.Invoke(m_slotInfo.saveSlotName);
    }
}
