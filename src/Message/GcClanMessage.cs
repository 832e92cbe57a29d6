/*
 * Carries clan messages as two arrays: chat entries of ClanMessageChatMacro and event entries of
 * ClanMessageEventMacro. Each array is written as an Int32 count followed by its macros, with -1
 * as the count for a null array. ReadImpl reads the chat array fully before the event count, so
 * the two sides have to keep the same array order and element counts.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
public class GcClanMessage : AbstractNetMessage
{
    public GcClanMessage() { }
    
    public GcClanMessage(ClanMessageChatMacro[] ChatMessage, ClanMessageEventMacro[] EventMessage)
    {
        this.ChatMessage = ChatMessage;
        this.EventMessage = EventMessage;
    }
    
    public ClanMessageChatMacro[] ChatMessage { get; set; }
    
    public ClanMessageEventMacro[] EventMessage { get; set; }
    
    
    public override short Type
    {
        // Wire type code, reported together with TypeName.
        get { return 303; } 
    }
    
    public override string TypeName
    {
        get { return "GC_CLAN_MESSAGE"; } 
    }
    
    protected override AbstractMacro NewLocal(short type)
    {
        // Every call throws ArgumentException naming the requested type code.
        throw new System.ArgumentException("local " + type + "'s class does not exist");
    }
    
    public override void WriteImpl(RudpBuffer buffer)
    {
        if (ChatMessage == null)
        {
            // -1 marks a null ChatMessage so it can be told apart from an empty array, which
            // writes 0.
            MessageUtil.WriteInt32(buffer, -1);
        }
        else
        {
            MessageUtil.WriteInt32(buffer, ChatMessage.Length);
            foreach (var Chat in ChatMessage)
            {
                MessageUtil.WriteMacro(buffer, Chat);
            }
        }
        // The event array follows the last chat macro directly; for example, one chat and a null
        // event array write 1, the chat macro, then -1.
        if (EventMessage == null)
        {
            MessageUtil.WriteInt32(buffer, -1);
        }
        else
        {
            MessageUtil.WriteInt32(buffer, EventMessage.Length);
            foreach (var Event in EventMessage)
            {
                MessageUtil.WriteMacro(buffer, Event);
            }
        }
    }
    
    public override void ReadImpl(RudpBuffer buffer)
    {
        int ChatMessageLength = MessageUtil.ReadInt32(buffer);
        // A negative count leaves ChatMessage unchanged, null on a fresh instance, and no chat
        // macros are read.
        if (ChatMessageLength >= 0)
        {
            ChatMessage = new ClanMessageChatMacro[ChatMessageLength];
            for (int i = 0; i < ChatMessageLength; i++)
            {
                // The cast throws InvalidCastException if the macro read is not a
                // ClanMessageChatMacro.
                ChatMessage[i] = (ClanMessageChatMacro)MessageUtil.ReadMacro(buffer);
            }
        }
        // This count is found only after every chat macro has been read, so the loop above must
        // consume exactly ChatMessageLength entries.
        int EventMessageLength = MessageUtil.ReadInt32(buffer);
        if (EventMessageLength >= 0)
        {
            EventMessage = new ClanMessageEventMacro[EventMessageLength];
            for (int i = 0; i < EventMessageLength; i++)
            {
                // The cast throws InvalidCastException if the macro read is not a
                // ClanMessageEventMacro.
                EventMessage[i] = (ClanMessageEventMacro)MessageUtil.ReadMacro(buffer);
            }
        }
    }
    
    public override bool Equals(object obj)
    {
        // Null and other types fail the cast and return false.
        GcClanMessage p = obj as GcClanMessage;
        if (p == null)
        {
            return false;
        }
        
        bool isEqu = new EqualsBuilder().IsEquals;
        
        return isEqu;
    }

    public override int GetHashCode()
    {
        int code = new HashCodeBuilder().HashCode;
        
        return code;
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("GcClanMessage [");
        builder.Append("ChatMessage = ");
        builder.Append(ChatMessage);
        builder.Append(", ");
        builder.Append("EventMessage = ");
        builder.Append(EventMessage);
        builder.Append("]");
        
        return builder.ToString();
    }
}

}
