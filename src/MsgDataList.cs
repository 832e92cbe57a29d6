using System.Collections.Generic;

/// <summary>
/// A list of records of one kind, as kept in MapDataCollection.
/// </summary>
public class MsgDataList<T> : List<T> where T : RecordBase
{
    /// <summary>
    /// Clears the change flags of every record, after their changes are sent or taken from the server.
    /// </summary>
    public void SetAllChildNotChanged()
    {
        foreach (T item in this)
        {
            item.SetFieldNotChanged();
        }
    }

    /// <summary>
    /// Adds a record unless it is null or already in the list.
    /// </summary>
    public void AddSafe(T item)
    {
        if (item == null || Contains(item))
        {
            return;
        }
        Add(item);
    }

    /// <summary>
    /// Removes a record if it is in the list.
    /// </summary>
    public void RemoveSafe(T item)
    {
        if (item == null)
        {
            return;
        }
        Remove(item);
    }
}
