/*
 * Fills a clan chat row from one message: sender name with title, level, text, leader tag and time
 * since sending. It then grows the background to fit the text and adds a collider. Clicking asks
 * for the sender's visit popup at the row's height, and UnSelect hides it.
 */
using UnityEngine;

public class ItemClanChat :  TableItemBase
{
    private long _clanId = 0;
    private long _playerId = 0;
    public UILabel playerName;
    public UILabel playerLv;
    public UILabel clanPost;
    public UILabel clanMsg;
    public UILabel msgTime;
    public UISprite SpriteBackground;
    private ItemClanChatInfoData _data = null;
    private Bounds b;
    /// <summary>
    /// 根据数据填充Item
    /// </summary>
    private void FillData(ItemClanChatInfoData data)
    {
        _playerId = data.msg.SourcePlayerId;
        _data = data;
        playerName.text = TitleManager.FillPlayerNameWithTitle(data.msg.SourcePlayerName, data.msg.SourcePlayerTitle, TitleManager.FillStyle.TwoLineWithBrackets);
        playerLv.text = data.msg.SourcePlayerLevel.ToString();
        clanMsg.text = data.msg.ChatText;
        // The leader tag shows only when the sender is the clan's manager.
        var isManager = Level.Instance.PlayerRole.ClanManager.ManagerId == _playerId;
        clanPost.gameObject.SetActive(isManager);
        clanPost.text = Localization.instance.Get("ALLIANCE_LEADER");
        // Server times are in milliseconds, so the difference is divided by 1000 to give seconds.
        msgTime.text = TimerManager.GetTimePassedDesc((TimerManager.GetMillisecondFromNow() - data.msg.MsgTimeInServer) / 1000);
        UIPanel panel = base.gameObject.GetComponent<UIPanel>();
        if (panel != null)
        {
            GameObject.DestroyImmediate(panel);
        }
        Vector3 newScale = SpriteBackground.transform.localScale;
        // Height is 20 per unit of label height plus 30, at least 80: a 2-unit text gives 70,
        // raised to 80, and 3 units give 90.
        newScale.y = Mathf.Clamp(clanMsg.relativeSize.y * 20 + 30, 80, float.MaxValue);
        SpriteBackground.transform.localScale = newScale;
        // Added after the resize so the collider matches the new size.
        NGUITools.AddWidgetCollider(base.gameObject);
    }

    /// <summary>
    /// 将任意的数据转换为具体的数据
    /// </summary>
    public override void FillData(ITableItemData data)
    {
        // Expects ItemClanChatInfoData; any other type becomes null in the cast.
        var chatData = data as ItemClanChatInfoData;
        this.FillData(chatData);
    }

    private void OnClick()
    {
        UIClanMsg.SendUIClanMsg(MsgUIClanDefine.PopupVisit,
                                new UIClanMsg.PopupVisitData()
                                {
                                    PlayerId = _data.msg.SourcePlayerId,
                                    PositionY = transform.position.y
                                });
    }
    private void UnSelect()
    {
        UIClanMsg.SendUIClanMsg(MsgUIClanDefine.HideVisit);
    }
}
