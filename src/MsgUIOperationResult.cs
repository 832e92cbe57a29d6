/// <summary>
/// A UI message that reports how a network request ended: cgMsgId is the id of the request that was
/// sent, errorCode the server's answer (0 for success).
/// </summary>
public class MsgUIOperationResult : MsgUI
{
    public int cgMsgId;

    public int errorCode;

    public MsgUIOperationResult(MsgUIDefine type, int cgMsgId, int errorCode) : base(type)
    {
        this.cgMsgId = cgMsgId;
        this.errorCode = errorCode;
    }
}
