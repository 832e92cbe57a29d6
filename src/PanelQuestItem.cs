/*
 * A collapsible quest group: a title bar with a label, complement text and a hint sprite sits
 * above a grid of quest items. Filling the grid reparents it under GridAnchor, and the anchor's y
 * scale is then tweened to collapse or expand the grid. Each title click rebinds the button to the
 * opposite handler and disables it until the tween finishes, while Hint rotates alongside.
 * ExpandAllItems forces the open state without animation.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("UI/Views/PanelQuestItem")]
class PanelQuestItem : PanelGrid
{
    public ItemButton BtnTitle;
    public UILabel Title;
    public UILabel NotClam;
    public Transform GridAnchor;
    public UISprite Hint;

    public void RefreshPanel(string title, String complement)
    {
        Title.text = title;
        NotClam.text = complement;
    }

    public void SetVisibleAllTitleInfo(bool visible)
    {
        BtnTitle.gameObject.SetActive(visible);
        Title.gameObject.SetActive(visible);
        NotClam.gameObject.SetActive(visible);
        Hint.gameObject.SetActive(visible);
    }

    protected override void Init()
    {
        base.Init();
        BtnTitle.SetBtnCallback(0, OnHideContentClick);
    }

    //改变grid的父对象以达到扩展收缩的效果
    protected override void FillDataByItemData(List<ItemDataBase> datas)
    {
        for (int i = 0; i < datas.Count; i++)
        {
            // Items and data are paired by index, so _buttons must be at least as long as datas.
            // Entries that are not ItemQuestItem are skipped.
            var item = _buttons[i] as ItemQuestItem;
            if (item != null)
            {
                item.FillData(datas[i] as ItemQuestItemData);
            }
        }

         if (GridAnchor == null)
         {
             // With no assigned anchor, a bare object is created here; no parent is set for it.
             GridAnchor = new GameObject().transform;
             GridAnchor.transform.localScale = Vector3.one;
         }

         GridAnchor.localPosition = new Vector3(0, -25, 0);

         //保持一定距离
         Vector3 temp = gridScript.transform.localPosition;
         gridScript.transform.parent = GridAnchor;
         gridScript.transform.localPosition = temp;
         gridScript.transform.localScale = Vector3.one;
         //处理拖动问题
         var draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
         if (draggablePanel != null)
         {
             UIDragPanelContents[] pans = gridScript.GetComponentsInChildren<UIDragPanelContents>();
             foreach (UIDragPanelContents con in pans)
             {
                 con.draggablePanel = draggablePanel;
             }
         }

    }

    private void OnHideContentClick(int idx)
    {
        // Reuses the anchor's TweenScale if one exists. The y scale shrinks to 0.01 over 0.25
        // seconds.
        var ts = GridAnchor.GetComponent<TweenScale>() ??  GridAnchor.gameObject.AddComponent<TweenScale>();
        ts.from = Vector3.one;
        ts.duration = 0.25f;
        ts.updateTable = true;
        ts.to = new Vector3(1f, 0.01f, 1f);
        ts.style = UITweener.Style.Once;
        ts.method = UITweener.Method.EaseIn;
        ts.onFinished = OnTweenHideFinished;
        ts.Reset();
        ts.Play(true);

        // The button stays disabled until OnTweenHideFinished runs, and the next click now goes to
        // the show handler.
        BtnTitle.SetClickEnable(false);
        BtnTitle.SetBtnCallback(0, OnShowContentClick);

        // When hiding, Hint turns from -90 to 0 degrees on z; the show handler runs the reverse.
        TweenRotation tr = UITweener.Begin<TweenRotation>(Hint.gameObject, .25f);
        tr.to = new Vector3(0, 0, 0);
        tr.from = new Vector3(0, 0, -90);
        tr.method = UITweener.Method.Linear;

    }

    private void OnShowContentClick(int idx)
    {
        // The anchor is reactivated first because the end of the hide tween deactivated it.
        GridAnchor.gameObject.SetActive(true);
        // This handler is bound only after OnHideContentClick ran, so the TweenScale added there
        // is present.
        var ts = GridAnchor.GetComponent<TweenScale>();
        ts.from = new Vector3(1f, 0.01f, 1f);
        ts.duration = 0.25f;
        ts.updateTable = true;
        ts.to = Vector3.one;
        ts.style = UITweener.Style.Once;
        ts.method = UITweener.Method.EaseOut;
        ts.onFinished = OnTweenShowFinished;
        ts.Reset();
        ts.Play(true);

        BtnTitle.SetClickEnable(false);
        BtnTitle.SetBtnCallback(0, OnHideContentClick);

        TweenRotation tr = UITweener.Begin<TweenRotation>(Hint.gameObject, .25f);
        tr.to = new Vector3(0, 0, -90);
        tr.from = new Vector3(0, 0, 0);
        tr.method = UITweener.Method.Linear;
    }

    void OnTweenShowFinished(UITweener tween)
    {
        BtnTitle.SetClickEnable(true);
    }

    void OnTweenHideFinished(UITweener tween)
    {
        // The grid is deactivated only after it has visibly shrunk.
        GridAnchor.gameObject.SetActive(false);
        BtnTitle.SetClickEnable(true);
    }

    public void ExpandAllItems()
    {
        // Sets the open state directly: full scale, hint at -90 and the title bound to hide.
        // Nothing is tweened and the button's enabled state is left untouched.
        GridAnchor.gameObject.SetActive(true);

        TweenScale ts = GridAnchor.GetComponent<TweenScale>();
        if (ts != null)
        {
            ts.scale = Vector3.one;
        }

        TweenRotation tr = Hint.GetComponent<TweenRotation>();
        if (tr != null)
        {
            tr.rotation = Quaternion.Euler(0, 0, -90);
        }

        BtnTitle.SetBtnCallback(0, OnHideContentClick);
    }
}
