/// <summary>
/// Message objects carry an int type and an untyped body; MsgInternal keeps its type as a
/// MsgInternalDefine value behind the virtual type property, and MsgUnit fixes that type to Unit
/// while carrying its own MsgUnitDefine subtype in msgType.
/// </summary>
public class MsgUnit : MsgInternal
{
    public MsgUnitDefine msgType;

    public MsgUnit(MsgUnitDefine type) : base(MsgInternalDefine.Unit)
    {
        msgType = type;
    }

    public MsgUnit(MsgUnitDefine type, object msgBody) : base(MsgInternalDefine.Unit, msgBody)
    {
        msgType = type;
    }
}

public class MsgBase
{
    #region Data

    public object msgBody;

    #endregion

    #region Func

    public MsgBase(int type)
    {
        this.type = type;
    }

    public MsgBase(int type, object msgBody)
    {
        this.type = type;
        this.msgBody = msgBody;
    }

    public virtual int type { get; set; }

    public override string ToString()
    {
        return string.Format("type:{0}, body:{1}", type, msgBody);
    }

    #endregion
}

public class MsgInternal : MsgBase
{
    #region Data

    protected MsgInternalDefine _type;

    #endregion

    #region Func

    public MsgInternal(MsgInternalDefine type) : base((int)type)
    {
        _type = type;
    }

    public MsgInternal(MsgInternalDefine type, object msgBody) : base((int)type, msgBody)
    {
        _type = type;
    }

    /// <summary>
    /// MsgBase's constructors assign through this virtual property, so the int reaches _type
    /// through the cast in this setter before MsgInternal's constructor sets _type again.
    /// </summary>
    public override int type
    {
        get { return (int)_type; }
        set { _type = (MsgInternalDefine)value; }
    }

    #endregion
}
