/*
 * Keeps one registered EventButton per tip button type and applies event-wide show, hide and
 * click-lock changes to them. Buttons register through RegiestButton, which also tags menu buttons
 * as interface icons and adjusts the OK button. AllHide and AllLock then act on the OK button and
 * on interface-tagged buttons, each group with its own flag. Lookups by type return null when
 * nothing is registered, and LuckOtherButton picks which component to toggle from the button type.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class EventButtonManage
{
    /// <summary>
    /// Created lazily by Instance.
    /// </summary>
    private static volatile EventButtonManage _instance;
    /// <summary>
    /// Holds one button per type; registering another button with the same type replaces the
    /// earlier one.
    /// </summary>
    private Dictionary<AutoGenerate.Type.TipButtonType, EventButton> EventButtonDictionary = new Dictionary<AutoGenerate.Type.TipButtonType, EventButton>();

    private EventButtonManage() { }

    public static EventButtonManage Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EventButtonManage();
                _instance.ClearList();
            }
            return _instance;
        }
    }

    public void ClearList()
    {
        EventButtonDictionary.Clear();
    }

    /// <summary>
    /// RegiestEventButton
    /// </summary>
    public void RegiestButton(EventButton button)
    {
        // The listed menu buttons become interface icons so that AllHide and AllLock affect them;
        // any other type keeps the MenuIconType set on the component.
        switch (button.ButtonType)
        {
            case AutoGenerate.Type.TipButtonType.BtnInventory:
            case AutoGenerate.Type.TipButtonType.BtnSettings:
            case AutoGenerate.Type.TipButtonType.BtnMessages:
            case AutoGenerate.Type.TipButtonType.BtnAddShield:
            case AutoGenerate.Type.TipButtonType.BtnAddCrystal:
            case AutoGenerate.Type.TipButtonType.BtnPlayer:
            case AutoGenerate.Type.TipButtonType.BtnFame:
            case AutoGenerate.Type.TipButtonType.BtnAddHP:
            case AutoGenerate.Type.TipButtonType.BtnQuest:
            case AutoGenerate.Type.TipButtonType.BtnShop:
            case AutoGenerate.Type.TipButtonType.BtnAtk:
            case AutoGenerate.Type.TipButtonType.BtnAddWorker:
            case AutoGenerate.Type.TipButtonType.BtnHero:
            case AutoGenerate.Type.TipButtonType.BtnNotice:
            case AutoGenerate.Type.TipButtonType.BtnVIP:
                button.MenuIconType = EventButton.MenuIcon.interFace;
                break;
            case AutoGenerate.Type.TipButtonType.DialogButtonOk:
                // A DialogButtonOk button must carry a BoxCollider, because GetComponent returns
                // null otherwise and setting size then throws; the collider is widened to a large
                // fixed area.
                BoxCollider bc = button.GetComponent<BoxCollider>();
                bc.size = new Vector3(1000, 750, -100);
                break;
        }

        // Any ItemButton is given white as its enabled tint and gray as its disabled tint.
        ItemButton itemButton = button.GetComponent<ItemButton>();
        if (itemButton != null)
        {
            itemButton.enableColor = Color.white;
            itemButton.disableColor = Color.gray;
        }

        EventButtonDictionary[button.ButtonType] = button;
    }

    public EventButton GetEventButton(AutoGenerate.Type.TipButtonType buttonType)
    {
        if (EventButtonDictionary.ContainsKey(buttonType))
        {
            return EventButtonDictionary[buttonType];
        }

        return null;
    }

    /// <summary>
    /// The OK button follows dialogOkButtonHide and interface icons follow hide, where true hides.
    /// Other buttons, and entries whose objects were destroyed, are skipped.
    /// </summary>
    public void AllHide(bool hide, bool dialogOkButtonHide)
    {
        foreach (EventButton eventButton in EventButtonDictionary.Values)
        {
            if (eventButton != null)
            {
                if (eventButton.ButtonType == AutoGenerate.Type.TipButtonType.DialogButtonOk)
                {
                    eventButton.gameObject.SetActive(!dialogOkButtonHide);
                }
                else if (eventButton.MenuIconType == EventButton.MenuIcon.interFace)
                {
                    eventButton.gameObject.SetActive(!hide);
                }
            }
        }
    }

    /// <summary>
    /// Selects the same buttons as AllHide but toggles clicking through ItemButton instead of
    /// visibility; buttons without an ItemButton are left alone.
    /// </summary>
    public void AllLock(bool hide, bool dialogOkButtonHide)
    {
        ItemButton itemButton;
        foreach(EventButton eventButton in EventButtonDictionary.Values)
        {
            itemButton = null;
            if (eventButton != null)
            {
                if (eventButton.ButtonType == AutoGenerate.Type.TipButtonType.DialogButtonOk)
                {
                    itemButton = eventButton.GetComponent<ItemButton>();
                    if (itemButton != null)
                        itemButton.SetClickEnable(!dialogOkButtonHide);
                }
                else if (eventButton.MenuIconType == EventButton.MenuIcon.interFace)
                {
                    itemButton = eventButton.GetComponent<ItemButton>();
                    if (itemButton != null)
                        itemButton.SetClickEnable(!hide);
                }
            }
        }
    }

    /// <summary>
    /// Returns the settings button's click-enabled state, or true when no settings button is
    /// registered; a registered settings button without an ItemButton makes this throw.
    /// </summary>
    public bool IsLock()
    {
        if (EventButtonDictionary.ContainsKey(AutoGenerate.Type.TipButtonType.BtnSettings))
        {
            ItemButton itemButton = EventButtonDictionary[AutoGenerate.Type.TipButtonType.BtnSettings].GetComponent<ItemButton>();
            return itemButton.GetEnableClick;
        }

        return true;
    }

    /// <summary>
    /// Only a registered button that carries an ItemButton is activated, together with all its
    /// children.
    /// </summary>
    public void SetActivationButton(AutoGenerate.Type.TipButtonType buttonType)
    {
        if (EventButtonDictionary.ContainsKey(buttonType))
        {
            ItemButton itemButton = EventButtonDictionary[buttonType].GetComponent<ItemButton>();
            if (itemButton != null)
                EventButtonDictionary[buttonType].gameObject.SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// Returns null when no OK button is registered or when it has no GameButtonMessage.
    /// </summary>
    public GameButtonMessage GetDialogButton
    {
        get
        {
            if (EventButtonDictionary.ContainsKey(AutoGenerate.Type.TipButtonType.DialogButtonOk))
                return EventButtonDictionary[AutoGenerate.Type.TipButtonType.DialogButtonOk].GetComponent<GameButtonMessage>();

            return null;
        }
    }

    /// <summary>
    /// Enables or disables clicks on one button and picks the component by type. BtnFighter uses
    /// troop production, and the skill, unit and hero attack buttons use the drop-troop component.
    /// The achievement, rename and quest-menu tabs toggle both UICheckbox and ItemButton, and all
    /// other types use ItemButton. Unregistered types do nothing.
    /// </summary>
    public void LuckOtherButton(AutoGenerate.Type.TipButtonType tipButtonType, bool click)
    {
        EventButton eventButton = GetEventButton(tipButtonType);
        if (eventButton != null)
        {
            ItemButton itemButton = eventButton.GetComponent<ItemButton>();
            if (tipButtonType == AutoGenerate.Type.TipButtonType.BtnFighter)
            {
                ItemTroopProduceButton troopButton = eventButton.GetComponent<ItemTroopProduceButton>();
                if (troopButton != null)
                    troopButton.SetBtnEnable(click);
            }
            else if (tipButtonType == AutoGenerate.Type.TipButtonType.BtnSkill2 ||
                tipButtonType == AutoGenerate.Type.TipButtonType.BtnSkill1 ||
                tipButtonType == AutoGenerate.Type.TipButtonType.BtnUnit1 ||
                tipButtonType == AutoGenerate.Type.TipButtonType.BtnHeroAtk ||
                tipButtonType == AutoGenerate.Type.TipButtonType.BtnUnit2)
            {
                ItemDropTroopBtn itemDropButton = eventButton.GetComponent<ItemDropTroopBtn>();
                if (itemDropButton != null)
                    itemDropButton.SetBtnEnable(click);
            }
            else if (tipButtonType == AutoGenerate.Type.TipButtonType.BtnAchievement ||
                tipButtonType == AutoGenerate.Type.TipButtonType.BtnChangeName)
            {
                UICheckbox uicButton = eventButton.GetComponent<UICheckbox>();
                if (uicButton != null)
                    uicButton.enabled = click;
                if (itemButton != null)
                    itemButton.SetClickEnable(click);
            }
            else if (tipButtonType == AutoGenerate.Type.TipButtonType.BtnQuestMenuAchievement ||
                tipButtonType == AutoGenerate.Type.TipButtonType.BtnQuestMenuTimeQuest)
            {
                if (itemButton != null)
                    itemButton.SetClickEnable(click);
                UICheckbox uicButton = eventButton.GetComponent<UICheckbox>();
                if (uicButton != null)
                    uicButton.enabled = click;
            }
            else
            {
                if (itemButton != null)
                    itemButton.SetClickEnable(click);
            }
        }
    }

    /// <summary>
    /// hide is passed straight as the active state, so true activates the object and false
    /// deactivates it.
    /// </summary>
    public void HideOtherButton(AutoGenerate.Type.TipButtonType tipButtonType, bool hide)
    {
        EventButton button = GetEventButton(tipButtonType);

        if (button != null)
        {
            NGUITools.SetActive(button.gameObject, hide);
        }
    }

    public void UnLuckAllButton()
    {

    }
}
