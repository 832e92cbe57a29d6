/*
 * Shows one trained troop slot button. RefreshCount copies the slot data into the icon, count
 * label and level bar, and enables or greys the info button. FillData runs RefreshCount, then
 * binds the button callback and clears the selection mask. Select toggles the mask. SetBtnEnable
 * lets outside code enable or disable the button, but it never enables an empty slot.
 */
using UnityEngine;

/// <summary>
/// 拖放接收按钮
/// </summary>
[UnityEngine.AddComponentMenu("UI/Items/ItemDropTroopBtn")]
class ItemDropTroopBtn : ItemBase
{
    public ItemButton btnInfo;
    public UISprite icon;
    public UISprite bgMask;    
    public UILabel troopNumber;
    public UISprite troopLv;
    public UISlider cdProgress;
    public UISprite bgCount;
    public int type;

    /// <summary>
    /// Holds the last data passed to RefreshCount; SetBtnEnable reads it, so a fill must come
    /// first.
    /// </summary>
    private ItemTrainedSlotData _data;

    public void FillData(ItemTrainedSlotData data,int idx = 0)
    {
        RefreshCount(data);
        btnInfo.SetBtnCallback(idx, data.delInfo);
        bgMask.gameObject.SetActive(false);

        if (data.troopType == -1 || data.count <= 0) Select(false);
    }

    /// <summary>
    /// 刷新数量
    /// </summary>
    /// <param name="data"></param>
    public void RefreshCount(ItemTrainedSlotData data)
    {
        type = data.troopType;
        _data = data;
        if (type == -1)
        {
            NGUITools.SetActive(icon.gameObject, false);
        }
        else
        {
            if (!icon.gameObject.activeSelf)
                NGUITools.SetActive(icon.gameObject, true);
        }

        icon.spriteName = data.icon;

        if (troopNumber != null)
        {
            // Clan troops and negative counts show no number; other slots read as "x" plus the
            // count, for example "x12".
            if (data.count >= 0 && !data.IsClanTroop)
            {
                troopNumber.text = "x" + data.count;
                if (bgCount != null)
                    bgCount.gameObject.SetActive(false);
            }
            else
            {
                troopNumber.text = string.Empty;
                if (bgCount != null)
                    bgCount.gameObject.SetActive(false);
            }
        }

        if (troopLv != null)
        {
            if (data.count >= 0 && !data.IsClanTroop)
            {
                troopLv.gameObject.SetActive(true);
                //由于贴图限制，只能对等级高的隐藏不显示的部分
                //这里是一个倍数的变化，不会变成负值，所以不用管组件轴心点的问题
                float oriLen = troopLv.transform.localScale.y;
                // Only x is scaled, by the current y times the level: a y of 10 at level 3 gives a
                // width of 30. Because y stays unchanged, repeated refreshes don't compound.
                float newLen = oriLen * data.lv;
                troopLv.transform.localScale = new Vector3(newLen, (float) oriLen, 1);
            }
            else
                troopLv.gameObject.SetActive(false);
        }

        if (data.troopType == -1 || data.count <= 0)
        {
            btnInfo.SetClickEnable(false);

            if (troopNumber != null)
                troopNumber.color = Color.gray;

            if (troopLv != null)
                troopLv.color = Color.gray;
        }
        else
        {
            // Clicks are re-enabled only when no event is running; otherwise the button keeps its
            // previous click state.
            if (!EventManage.Instance.GetEventRun)
                btnInfo.SetClickEnable(true);

            if (troopNumber != null)
                troopNumber.color = Color.white;

            if (troopLv != null)
                troopLv.color = Color.white;
        }
    }

    //更新兵营兵种冷却进度条
    public void UpdateCdProgress(float v)
    {
        if (cdProgress)
        {
            cdProgress.sliderValue = v;
        }
    }

    public void Select(bool bSelect)
    {
        if (bSelect)
        {
            bgMask.gameObject.SetActive(true);
        }
        else
        {
            bgMask.gameObject.SetActive(false);
        }
    }

    public override void SetBtnEnable(bool bEnable)
    {
        if (bEnable)
        {
            // A request to enable an empty slot is ignored completely, colour included, while a
            // request to disable always goes through.
            if (_data.troopType == -1 || _data.count <= 0)
            {
                return;
            }
        }

        if (btnInfo.background != null)
        {
            btnInfo.background.color = bEnable ? Color.white : Color.gray;
        }

        btnInfo.SetClickEnable(bEnable);
    }
}
