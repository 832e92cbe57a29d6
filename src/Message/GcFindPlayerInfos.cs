/*
 * Carries the result list of a player search to the client as message code 213. WriteImpl writes
 * the single field, PlayerInfoList, as an int32 count followed by each PlayerInfoMacro through
 * MessageUtil.WriteMacro, and ReadImpl reads it back in the same layout. A null list is sent as
 * the NEG_INT_ONE count.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
/// <summary>
/// The players found by a player search.
/// </summary>
public class GcFindPlayerInfos : AbstractNetMessage
{
    public GcFindPlayerInfos() { }

    public GcFindPlayerInfos(PlayerInfoMacro[] PlayerInfoList)
    {
        this.PlayerInfoList = PlayerInfoList;
    }

    public PlayerInfoMacro[] PlayerInfoList { get; set; }

    public override short Type
    {
        get { return 213; }
    }

    public override string TypeName
    {
        get { return "GC_FIND_PLAYER_INFOS"; }
    }

    protected override AbstractMacro NewLocal(short type)
    {
        throw new System.ArgumentException("local " + type + "'s class does not exist");
    }

    public override void WriteImpl(RudpBuffer buffer)
    {
        // Null and empty differ on the wire: null writes the NEG_INT_ONE count, while an empty
        // array writes a count of 0, which ReadImpl turns back into an empty array.
        if (PlayerInfoList == null)
        {
            MessageUtil.WriteInt32(buffer, MessageUtil.NEG_INT_ONE);
        }
        else
        {
            MessageUtil.WriteInt32(buffer, PlayerInfoList.Length);
            foreach (PlayerInfoMacro _element in PlayerInfoList)
            {
                MessageUtil.WriteMacro(buffer, _element);
            }
        }
    }

    public override void ReadImpl(RudpBuffer buffer)
    {
        int _PlayerInfoListLength = MessageUtil.ReadInt32(buffer);
        // Any negative count keeps the list already held, which is null on a fresh instance.
        if (_PlayerInfoListLength >= 0)
        {
            PlayerInfoList = new PlayerInfoMacro[_PlayerInfoListLength];
            for (int _index = 0; _index < _PlayerInfoListLength; ++_index)
            {
                // Throws InvalidCastException if the buffer holds another macro type at this
                // place.
                PlayerInfoList[_index] = (PlayerInfoMacro)MessageUtil.ReadMacro(buffer);
            }
        }
    }

    public override bool Equals(object obj)
    {
        GcFindPlayerInfos p = obj as GcFindPlayerInfos;
        if (p == null)
        {
            return false;
        }
        return new EqualsBuilder().IsEquals;
    }

    public override int GetHashCode()
    {
        return new HashCodeBuilder().HashCode;
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("GcFindPlayerInfos [");
        builder.Append("PlayerInfoList = ");
        builder.Append(PlayerInfoList);
        builder.Append("]");
        return builder.ToString();
    }
}

}
