using Message;

/// <summary>
/// Base of the client-side records. A setter that changes a value raises isChanged, and the
/// changeset marks changedType; onSendChangedMessage builds the message that reports the change.
/// </summary>
public abstract class RecordBase
{
    public delegate AbstractNetMessage OnSendChangedMessage(RecordBase record);

    /// <summary>
    /// The id of the building, sundry or stage this record belongs to.
    /// </summary>
    public int uid;
    public bool isChanged;
    public MsgDataChangedType changedType;
    public OnSendChangedMessage onSendChangedMessage;

    public abstract void SetFieldNotChanged();

    public abstract Record.RecordType recordType { get; }

    /// <summary>
    /// The record as it goes over the wire; null for records that are never sent.
    /// </summary>
    public virtual AbstractMacro GetMacro()
    {
        return null;
    }
}
