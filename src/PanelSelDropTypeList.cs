/*
 * Drives a row of skill or troop drop buttons. It fills them, keeps one selected and attaches
 * tooltip events to the first two. Most methods reach a button by its index in _buttons. SelIdx
 * and GetItemPos find buttons by their type field instead. Only one button is selected at a time,
 * tracked in _btnSelect, and a full refill clears that selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoGenerate.Type;
using UnityEngine;

[AddComponentMenu("UI/Panels/PanelSelDropTypeList")]
class PanelSelDropTypeList : PanelGrid
{
    /// <summary>
    /// The button currently selected, or null. OnSelect updates it and FillDataByItemData resets
    /// it.
    /// </summary>
    private ItemDropTroopBtn _btnSelect = null;

    /// <summary>
    /// Compared with "Skill" and "Troop" to pick the tooltip type. Any other value attaches no
    /// tooltips.
    /// </summary>
    public string btnType;

    public bool bFlipInOdd = true;

    protected override void FillDataByItemData(List<ItemDataBase> data)
    {
        _btnSelect = null;
        for (int i = 0; i < data.Count; i++)
        {
            ItemDropTroopBtn btn = _buttons[i] as ItemDropTroopBtn;
            if (btn == null) continue;
            btn.FillData(data[i] as ItemTrainedSlotData, i);
            btn.Select(false);
            RegiestTipEvent(btn, i, this.btnType);
        }
    }

    /// <summary>
    /// Only indices 0 and 1 get tooltips. For example, index 1 with btnType "Troop" registers
    /// BtnUnit2, while index 2 registers nothing.
    /// </summary>
    protected void RegiestTipEvent(ItemDropTroopBtn btn, int index, string btnType)
    {
        EventButton eventBtn = null;
        switch (index)
        {
            case 0:
                if (btnType.Equals("Skill"))
                {
                    eventBtn = GetBtnComponent(btn);
                    eventBtn.RegiestTipEvent(TipButtonType.BtnSkill1);

                }
                else if (btnType.Equals("Troop"))
                {
                    eventBtn = GetBtnComponent(btn);
                    eventBtn.RegiestTipEvent(TipButtonType.BtnUnit1);
                }
                break;
            case 1:
                if (btnType.Equals("Skill"))
                {
                    eventBtn = GetBtnComponent(btn);
                    eventBtn.RegiestTipEvent(TipButtonType.BtnSkill2);
                }
                else if (btnType.Equals("Troop"))
                {
                    eventBtn = GetBtnComponent(btn);
                    eventBtn.RegiestTipEvent(TipButtonType.BtnUnit2);
                }
                break;
        }
    }

    /// <summary>
    /// Reuses an existing EventButton, so filling the grid again does not stack extra components on
    /// the same button.
    /// </summary>
    protected EventButton GetBtnComponent(ItemDropTroopBtn btn)
    {
        EventButton eventBtn = btn.GetComponent<EventButton>();
        if (eventBtn == null)
        {
            eventBtn = btn.gameObject.AddComponent<EventButton>();
        }
        return eventBtn;
    }

    /// <summary>
    /// An index out of range or a button of another type is ignored. Otherwise the button is
    /// refilled and then made the selected one.
    /// </summary>
    public void RefreshItemData(ItemTrainedSlotData data, int idx)
    {
        if (idx < 0 || idx >= _buttons.Count)
        {
            return;
        }
        ItemDropTroopBtn btn = _buttons[idx] as ItemDropTroopBtn;
        if (btn == null)
        {
            return;
        }
        btn.FillData(data, idx);
        OnSelect(idx);
    }

    public void RefreshCount(ItemTrainedSlotData data, int idx)
    {
        if (idx < 0 || idx >= _buttons.Count)
        {
            return;
        }
        ItemDropTroopBtn btn = _buttons[idx] as ItemDropTroopBtn;
        if (btn == null)
        {
            return;
        }
        btn.RefreshCount(data);
    }

    public void UpdateCdProgress(int idx, float slideValue)
    {
        if (idx < 0 || idx >= _buttons.Count)
        {
            return;
        }
        ItemDropTroopBtn btn = _buttons[idx] as ItemDropTroopBtn;
        if (btn == null)
        {
            return;
        }
        btn.UpdateCdProgress(slideValue);
    }

    /// <summary>
    /// Any index below 0 only clears the selection. A non-negative index must be valid, since it is
    /// not range-checked.
    /// </summary>
    public void OnSelect(int idx)
    {
        if (_btnSelect != null)
        {
            _btnSelect.Select(false);
        }

        _btnSelect = null;
        if (idx < 0)
        {
            return;
        }

        ItemDropTroopBtn btn = _buttons[idx] as ItemDropTroopBtn;
        btn.Select(true);
        _btnSelect = btn;
    }

    /// <summary>
    /// Returns the first button whose type matches, or -1 when none does.
    /// </summary>
    public int SelIdx(int type)
    {
        for (int i = 0; i < _buttons.Count; i++)
        {
            ItemDropTroopBtn btn = _buttons[i] as ItemDropTroopBtn;
            if (btn.type == type)
            {
                return i;
            }
        }
        return -1;
    }

    public int SelType(int idx)
    {
        ItemDropTroopBtn btn = _buttons[idx] as ItemDropTroopBtn;
        return btn.type;
    }

    /// <summary>
    /// i tracks the loop position, so the returned position belongs to the matching button. If no
    /// button matches, Vector3.zero is returned.
    /// </summary>
    public Vector3 GetItemPos(int type)
    {
        int i = 0;
        foreach (ItemDropTroopBtn btn in _buttons)
        {
            if (btn.type == type)
            {
                return _buttons[i].transform.position;
            }
            i++;
        }
        return Vector3.zero;
    }

    public override void SetBtnEnable(bool enable)
    {
        for (int i = 0; i < _buttons.Count; i++)
        {
            ItemDropTroopBtn btn = _buttons[i] as ItemDropTroopBtn;
            if (btn == null) continue;
            btn.SetBtnEnable(enable);
        }
    }

    /// <summary>
    /// Out-of-range indices are ignored. The call goes to the button's own SetBtnEnable without the
    /// cast used elsewhere.
    /// </summary>
    public void SetBtnEnableSpecific(int idx, bool enable)
    {
        if (idx >= 0 && idx < _buttons.Count)
        {
            _buttons[idx].SetBtnEnable(enable);
        }
    }
}
