/// <summary>
/// A reply from the game server routed on the Network channel; msgBody is the AbstractNetMessage,
/// and listeners switch on its Type.
/// </summary>
public class MsgNetwork : MsgInternal
{
    public MsgNetwork(short type, object msgBody) : base((MsgInternalDefine)type, msgBody)
    {
    }
}
