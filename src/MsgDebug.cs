/// <summary>
/// A message routed on the Debug internal channel; args are the words of the GM command line that
/// produced it.
/// </summary>
public class MsgDebug : MsgInternal
{
    public MsgDebugDefine msgType;

    public string[] args;

    public MsgDebug(MsgDebugDefine type, string[] args) : base(MsgInternalDefine.Debug, args)
    {
        msgType = type;
        this.args = args;
    }
}
