/// <summary>
/// A message routed on the Building internal channel; msgBody is the BuildingBase it concerns, or null.
/// </summary>
public class MsgBuilding : MsgInternal
{
    public MsgBuildingDefine msgType;

    public MsgBuilding(MsgBuildingDefine type) : base(MsgInternalDefine.Building)
    {
        msgType = type;
    }

    public MsgBuilding(MsgBuildingDefine type, object msgBody) : base(MsgInternalDefine.Building, msgBody)
    {
        msgType = type;
    }
}
