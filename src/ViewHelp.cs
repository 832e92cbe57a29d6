/*
 * Builds a help screen as a list of title-and-description entries read from the option help data,
 * one instantiated HelpItem per record under a UITable. OpenView plays the show animation and then
 * calls FillDatas. FillDatas clears the old children, adds fresh items with localized text, flags
 * the table for layout, and shows the feedback button only when the current platform reports it
 * should.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AutoGenerate.Type;

[AddComponentMenu("UI/Views/ViewHelp")]
class ViewHelp : ViewBase
{
    public UITable TablePanel;
    public ItemButton ButtonFeedback;

    /// <summary>
    /// Used only to give each spawned item its own name. It starts at 100 and is pre-incremented,
    /// so the first item is Item101, and the count keeps growing across refills.
    /// </summary>
    private int _itemIndex = 100;

    public override float ZPos
    {
        get
        {
            return -80.0f;
        }
    }

    protected override bool EnableShowHideAnimation
    {
        get { return true; }
    }

    public void OpenView() 
    {        
        ActiveAnim(true);
        FillDatas();
    }

    public override void RefreshView()
    {
        base.RefreshView();
    }

    public void FillDatas()
    {
        // Clearing first stops repeated opens from stacking a second copy of every entry under the
        // table.
        RemoveItems();

        List<AutoGenerate.Data.OptionHelp> helpData = CharacterDefineData.Instance.Manager.OptionHelpData.OptionHelpList;
        foreach (AutoGenerate.Data.OptionHelp data in helpData)
        {
            HelpItem record = GetComponentWithItem();
            record.FillData(new HelpRecord(Localization.instance.Get(data.title), Localization.instance.Get(data.description)));
        }

        // Flags the table to lay out the newly added children.
        TablePanel.repositionNow = true;
        if (ButtonFeedback != null)
        {
            ButtonFeedback.gameObject.SetActive(PlatformManager.Instance.GetCurrentPlatform().ShowFeedback());
            ButtonFeedback.SetBtnCallback(0, OnEnterFeedback);
        }
    }

    private void OnEnterFeedback(int idx)
    {
        PlatformManager.Instance.GetCurrentPlatform().EnterFeedback();
    }

    private IEnumerator Yield()
    {
        yield return new WaitForSeconds(0.1f);
        TablePanel.Reposition();
    }

    private HelpItem GetComponentWithItem()
    {
        GameObject itemObj = Instantiate(Resources.Load("ui/option/HelpItem")) as GameObject;
        itemObj.name = "Item" + (++_itemIndex);
        itemObj.transform.parent = TablePanel.transform;
        itemObj.transform.localScale = new Vector3(1, 1, 1);
        itemObj.transform.localPosition = new Vector3(0, 0, -2);
        HelpItem record = itemObj.GetComponent<HelpItem>();
        return record;
    }

    private void RemoveItems()
    {
        while (TablePanel.transform.childCount > 0)
        {
            foreach (Transform itemTr in TablePanel.transform)
            {
                // Destroy only takes effect at the end of the frame, so detaching is what makes
                // childCount drop at once. Without it the outer while loop would never end.
                itemTr.parent = null;
                Destroy(itemTr.gameObject);
            }
        }
    }
}
