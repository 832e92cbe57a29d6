/*
 * FillData sets the icon, name, cost and cost icon from ItemFuncToolData, hides the parts that are
 * empty, and binds the callback under the data's type as button index only when the entry is
 * enabled. Every frame, Update re-reads the clan manager for the entry of type 11. It switches the
 * text between a request prompt, a full notice and a countdown, and enables the button only while
 * a donation request is allowed. Text changes ask the anchor adjuster to reposition.
 */
using UnityEngine;

class ItemFuncToolBtn : ItemBase
{
    public UISprite icon;
    public ItemButton btn;
    public UILabel funcName;
    public UILabel cost;
    public UISprite costIcon;
    public ItemPosAnchorAdjuster adjuster;
    /// <summary>
    /// Update reads _data every frame, so FillData has to run before the component's first Update.
    /// </summary>
    private ItemFuncToolData _data;

    public void FillData(ItemFuncToolData data, ItemButton.OnButtonIdxPressedDelegate callBack)
    {
        _data = data;
        if (data.icon.Equals(string.Empty))
        {
            icon.gameObject.SetActive(false);
        }
        else
        {
            icon.gameObject.SetActive(true);
            icon.spriteName = data.icon;
        }
        funcName.text = data.func;
        // A cost of zero or less leaves the label empty.
        if (data.cost > 0)
        {
            cost.text = string.Format("{0}", data.cost);
        }
        else
        {
            cost.text = string.Empty;
        }
        if (data.costIcon.Equals(string.Empty))
        {
            costIcon.gameObject.SetActive(false);
        }
        else
        {
            costIcon.gameObject.SetActive(true);
            costIcon.spriteName = data.costIcon;
        }

        if (btn != null)
        {
            btn.SetBackgroundColor(Color.white);
            if (data.bEnable)
            {
                btn.SetBtnCallback(data.type, callBack);
                btn.SetClickEnable(true);
            }
            else
            {
                // A disabled entry has its callback cleared, so a later click enable would call
                // nothing.
                btn.SetBtnCallback(0, null);
				btn.SetClickEnable(false);
            }
        }

        if (adjuster != null)
        {
            adjuster.repositionNow = true;
        }
    }

    void Update()
    {
        if (_data.type == 11)
        {
            ClanManager manager = Level.Instance.PlayerRole.ClanManager;
            bool canDonate = Level.Instance.PlayerRole.ClanManager.CanRequestDonate();
            if (!canDonate)
            {
                // When requests are blocked, zero free capacity shows the full notice with the
                // cost label hidden; otherwise the cost label shows the time left until the next
                // request.
                if (Level.Instance.PlayerRole.ClanManager.GetFreeDonateCapacity() == 0)
                {
                    cost.gameObject.SetActive(false);
                    funcName.text = Localization.instance.Get("ALLIANCECENTER_DONATE_FULL");
                }
                else
                {
                    cost.gameObject.SetActive(true);
                    cost.text = TimerManager.SecondFormatToString(manager.TimeToRequestHelp.RealTimeLeft);
                    funcName.text = Localization.instance.Get("ALLIANCECENTER_DONATE_NEXT");
                    if (adjuster != null)
                    {
                        adjuster.repositionNow = true;
                    }
                }
            }
            else
            {
                funcName.text = Localization.instance.Get("ALLIANCE_MSG_NEED_REINFORCE");
            }
            btn.SetBackgroundColor(canDonate ? Color.white : Color.grey);
            btn.SetClickEnable(canDonate);
        }
    }

	public override void SetBtnEnable(bool bEnable)
	{
		btn.SetClickEnable(bEnable);
	}
}
