/*
 * Delivers a clan snapshot as message type 322: one ClanInfoMacro followed by arrays of
 * PlayerInfoMacro, ClanMessageChatMacro and ClanMessageEventMacro. WriteImpl emits the clan macro
 * and then each array as an Int32 count plus its macros, with -1 meaning null. ReadImpl consumes
 * them in exactly that order, because each array's count sits right after the last element of the
 * array before it.
 */
using System;
using System.Text;

namespace Message {
  public class GcSelfClanInfo : AbstractNetMessage
  {
		public GcSelfClanInfo() {}
    public GcSelfClanInfo(ClanInfoMacro ClanInfo, PlayerInfoMacro[] PlayerList, ClanMessageChatMacro[] ChatMessage, ClanMessageEventMacro[] EventMessage)
    {
      this.ClanInfo = ClanInfo;
      this.PlayerList = PlayerList;
      this.ChatMessage = ChatMessage;
      this.EventMessage = EventMessage;
    }

    public ClanInfoMacro ClanInfo { get; set; }

    public PlayerInfoMacro[] PlayerList { get; set; }

    public ClanMessageChatMacro[] ChatMessage { get; set; }

    public ClanMessageEventMacro[] EventMessage { get; set; }

    public override short Type {
        get { return 322; }
    }

    public override string TypeName {
        get { return "GC_SELF_CLAN_INFO"; }
    }

    protected override AbstractMacro NewLocal(short type)
    {
      // Throws ArgumentException whatever type is passed.
      throw new ArgumentException("local " + type + "'s class does not exist");
    }

    public override void WriteImpl(Rudp.RudpBuffer buffer)
    {
      // ClanInfo is written as a bare macro with no count ahead of it.
      MessageUtil.WriteMacro(buffer, this.ClanInfo);
      
// Example: two players, null chat and an empty event array write ClanInfo, 2, player, player, -1,
// 0.
if (PlayerList == null) {
        MessageUtil.WriteInt32(buffer, -1);
      } else {
        MessageUtil.WriteInt32(buffer, PlayerList.Length);
        foreach (PlayerInfoMacro _PlayerList in PlayerList) {
          MessageUtil.WriteMacro(buffer, _PlayerList);
        }
      }
      
if (ChatMessage == null) {
        MessageUtil.WriteInt32(buffer, -1);
      } else {
        MessageUtil.WriteInt32(buffer, ChatMessage.Length);
        foreach (ClanMessageChatMacro _ChatMessage in ChatMessage) {
          MessageUtil.WriteMacro(buffer, _ChatMessage);
        }
      }
      
if (EventMessage == null) {
        MessageUtil.WriteInt32(buffer, -1);
      } else {
        MessageUtil.WriteInt32(buffer, EventMessage.Length);
        foreach (ClanMessageEventMacro _EventMessage in EventMessage) {
          MessageUtil.WriteMacro(buffer, _EventMessage);
        }
      }
    }

    public override void ReadImpl(Rudp.RudpBuffer buffer)
    {
      this.ClanInfo = (ClanInfoMacro) MessageUtil.ReadMacro(buffer);
      
int PlayerListLength = MessageUtil.ReadInt32(buffer);
      // A negative count leaves PlayerList as it was, so a reused instance keeps its earlier array
      // and a new one keeps null.
      if (PlayerListLength >= 0) {
         this.PlayerList = new PlayerInfoMacro[PlayerListLength];
        for (int i = 0; i < PlayerListLength; ++i) {
          // The cast throws InvalidCastException if a different macro class is read.
          this.PlayerList[i] = (PlayerInfoMacro) MessageUtil.ReadMacro(buffer);
        }
      }
      
int ChatMessageLength = MessageUtil.ReadInt32(buffer);
      // The chat count is read only after every player macro, matching the write order.
      if (ChatMessageLength >= 0) {
         this.ChatMessage = new ClanMessageChatMacro[ChatMessageLength];
        for (int i = 0; i < ChatMessageLength; ++i) {
          this.ChatMessage[i] = (ClanMessageChatMacro) MessageUtil.ReadMacro(buffer);
        }
      }
      
int EventMessageLength = MessageUtil.ReadInt32(buffer);
      // Event messages come last; any negative count leaves EventMessage untouched.
      if (EventMessageLength >= 0) {
         this.EventMessage = new ClanMessageEventMacro[EventMessageLength];
        for (int i = 0; i < EventMessageLength; ++i) {
          this.EventMessage[i] = (ClanMessageEventMacro) MessageUtil.ReadMacro(buffer);
        }
      }
    }

    public override bool Equals(System.Object obj)
    {
      GcSelfClanInfo other = obj as GcSelfClanInfo;
			// Null or another class returns false.
			if (other == null) {
				return false;
			}
      bool isEquals = new EqualsBuilder()
        .IsEquals;
      
      return isEquals;
    }

    public override int GetHashCode()
    {
      return new HashCodeBuilder()
        .HashCode;
    }

    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();
      sb.Append("GcSelfClanInfo [");		
			sb.Append("ClanInfo = ");
			sb.Append(this.ClanInfo);
      sb.Append(", ");
			sb.Append("PlayerList = ");
			sb.Append(this.PlayerList);
      sb.Append(", ");
			sb.Append("ChatMessage = ");
			sb.Append(this.ChatMessage);
      sb.Append(", ");
			sb.Append("EventMessage = ");
			sb.Append(this.EventMessage);
      sb.Append("]");
      
      return sb.ToString();
    }
  }
}
