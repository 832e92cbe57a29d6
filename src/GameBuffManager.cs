/*
 * A lazily created singleton holding the player's active buffs as GameBuff objects, at most one
 * looked up per BufType. After Init subscribes it to network messages, a full buff list replaces
 * the stored list, and an update message removes buffs by type id, then resets or appends buffs
 * from the added-or-updated entries. Each update ends with an onUpdateBuff UI message, and other
 * code such as VipBuff reads buffs through GetBuff.
 */
using System.Collections.Generic;
using AutoGenerate.Type;
using Message;

public class GameBuffManager
{
    /// <summary>
    /// volatile together with the second null check under Lock ensures two threads can't each build
    /// an instance.
    /// </summary>
    private static volatile GameBuffManager _instance;
    private static readonly object Lock = new object();

    private readonly List<GameBuff> _bufList = new List<GameBuff>();

    private GameBuffManager() { }

    public static GameBuffManager Instance
    {
        get
        {
            if (null == _instance)
            {
                lock (Lock)
                {
                    if (null == _instance)
                    {
                        _instance = new GameBuffManager();
                    }
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Until this subscription is made, no buff messages are handled and GetBuff returns null for
    /// every type.
    /// </summary>
    public void Init()
    {
        MsgCenter.NetworkCenter.AddListener(OnResiveNetMsg, MsgInternalDefine.Network);
    }

    void OnResiveNetMsg(MsgBase msg)
    {
        if (this == null)
            return;
        var netMsg = msg.msgBody as AbstractNetMessage;
        if (null == netMsg) return;
        switch (netMsg.Type)
        {
            case (short)ServerMessage.SCGameBuffer:
                {
                    FillBuff(netMsg as GcAllBuffList);
                    break;
                }
            case (short)ServerMessage.SCGameBufferUpdated:
                {
                    UpdateBuff(netMsg as GcBuffUpdatedList);
                    break;
                }
        }
    }

    /// <summary>
    /// Linear search returning the first buff of the type, or null when the list holds none.
    /// </summary>
    public GameBuff GetBuff(BufType bufType)
    {
        foreach (var buff in _bufList)
        {
            if (buff.bufType == bufType) return buff;
        }

        return null;
    }

    /// <summary>
    /// The list is cleared before the null check, so a null message or BuffArray leaves no buffs at
    /// all.
    /// </summary>
    void FillBuff(GcAllBuffList msg)
    {
        _bufList.Clear();
        if (null == msg || null == msg.BuffArray)
            return;

        for (int i = 0; i < msg.BuffArray.Length; i++)
        {
            GameBuff buff = new GameBuff(msg.BuffArray[i]);
            _bufList.Add(buff);
        }
    }

    void UpdateBuff(GcBuffUpdatedList msg)
    {
        if (null == msg) return;
        if (msg.RemovedArray != null)
        {
            // Every stored buff whose type id appears in RemovedArray is dropped; i-- after
            // RemoveAt makes the loop revisit index i, which now holds the next element, so
            // adjacent matches are not skipped.
            for (int i = 0; i < _bufList.Count; i++)
            {
                int bufTypeId = (int)_bufList[i].bufType;
                for (int jj = 0; jj < msg.RemovedArray.Length; jj++)
                {
                    if (bufTypeId == msg.RemovedArray[jj])
                    {
                        UnityEngine.Debug.LogWarning("Remove buff: " + _bufList[i].GetDebugInfo());
                        _bufList.RemoveAt(i--);
                        break;
                    }
                }
            }
        }

        if (msg.AddedOrUpdatedArray != null)
        {
            for (int i = 0; i < msg.AddedOrUpdatedArray.Length; ++i)
            {
                // Entries with BuffType 0 or below are ignored; an existing buff of the same type
                // is rebuilt in place, keeping its list position, and otherwise a new buff is
                // appended.
                if (msg.AddedOrUpdatedArray[i].BuffType <= 0) continue;
                var buff = GetBuff((BufType)msg.AddedOrUpdatedArray[i].BuffType);
                if (null != buff)
                {
                    buff.ResetByMacro(msg.AddedOrUpdatedArray[i]);
                }
                else
                {
                    buff = new GameBuff(msg.AddedOrUpdatedArray[i]);
                    _bufList.Add(buff);
                }
            }
        }
        // Sent after every non-null update message, even when both arrays are null and nothing
        // changed.
        MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onUpdateBuff, this));
    }
}
