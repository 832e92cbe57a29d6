/// <summary>
/// A message routed on the SpecialActivity internal channel; msgType says what happened to the
/// activity.
/// </summary>
public class MsgSpecialActivity : MsgInternal
{
    public SpecialActivityDefine msgType;

    public MsgSpecialActivity(SpecialActivityDefine type) : base(MsgInternalDefine.SpecialActivity)
    {
        msgType = type;
    }
}
