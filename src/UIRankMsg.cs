/// <summary>
/// A message routed on the UIRank internal channel of the GUI center. msgBody is a rankings macro
/// (player, clan or activity) or a PopupMenu describing the row that was tapped.
/// </summary>
class UIRankMsg : MsgInternal
{
    /// <summary>
    /// The row a popup menu belongs to: PlayerData is that row's rankings macro and PositionY its
    /// world height, where the menu is placed.
    /// </summary>
    public class PopupMenu
    {
        public PanelRankPlayerPopupMenu.PopupMenuType MenuType;

        public object PlayerData;

        public float PositionY;
    }

    public MsgUIRankDefine msgType;

    public UIRankMsg(MsgUIRankDefine type) : base(MsgInternalDefine.UIRank)
    {
        msgType = type;
    }

    public UIRankMsg(MsgUIRankDefine type, object msgBody) : base(MsgInternalDefine.UIRank, msgBody)
    {
        msgType = type;
    }

    public static void SendUIRankMsg(MsgUIRankDefine type)
    {
        MsgCenter.GUICenter.SendMsg(new UIRankMsg(type));
    }

    public static void SendUIRankMsg(MsgUIRankDefine type, object msgBody)
    {
        MsgCenter.GUICenter.SendMsg(new UIRankMsg(type, msgBody));
    }
}
