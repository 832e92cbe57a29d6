using Message;

/// <summary>
/// A message routed on the UIClan internal channel of the GUI center. msgBody is a ClanInfoMacro
/// to show, a PopupVisitData for a tapped member or an OperationResult from the server.
/// </summary>
public class UIClanMsg : MsgInternal
{
    /// <summary>
    /// The player whose visit popup opens, placed at the tapped row's world height.
    /// </summary>
    public class PopupVisitData
    {
        public long PlayerId;

        public float PositionY;
    }

    /// <summary>
    /// How a clan operation (join, leave, kick, ...) sent to the server ended.
    /// </summary>
    public class OperationResult
    {
        public ClanMailMessageType Operation;

        public bool Result;
    }

    public MsgUIClanDefine msgType;

    public UIClanMsg(MsgUIClanDefine type) : base(MsgInternalDefine.UIClan)
    {
        msgType = type;
    }

    public UIClanMsg(MsgUIClanDefine type, object msgBody) : base(MsgInternalDefine.UIClan, msgBody)
    {
        msgType = type;
    }

    public static void SendUIClanMsg(MsgUIClanDefine type)
    {
        MsgCenter.GUICenter.SendMsg(new UIClanMsg(type));
    }

    public static void SendUIClanMsg(MsgUIClanDefine type, object msgBody)
    {
        MsgCenter.GUICenter.SendMsg(new UIClanMsg(type, msgBody));
    }

    /// <summary>
    /// Asks the open clan screens to show the details of this clan.
    /// </summary>
    public static void SendViewClanDetail(ClanInfoMacro clan)
    {
        SendUIClanMsg(MsgUIClanDefine.ViewClanDetail, clan);
    }
}
