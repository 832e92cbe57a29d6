/// <summary>
/// A message routed on the UI internal channel; msgType says which part of the screen must refresh.
/// </summary>
public class MsgUI : MsgInternal
{
    public MsgUIDefine msgType;

    public MsgUI(MsgUIDefine type) : base(MsgInternalDefine.UI)
    {
        msgType = type;
    }

    public MsgUI(MsgUIDefine type, object msgBody) : base(MsgInternalDefine.UI, msgBody)
    {
        msgType = type;
    }
}
