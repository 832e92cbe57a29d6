/*
 * Routes messages by integer type to registered OnMsgDelegate callbacks across four named centers,
 * which are created together as components on one persistent GameObject the first time Instance is
 * read. Each center keeps its own map from type to callback list. SendMsg dispatches at once,
 * while SendDelayMsg queues the message under a lock and the center's Update dispatches it on a
 * following frame. Sending a type with no callbacks does nothing. ClearAllListener empties every
 * center except the network one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 消息派发中心
/// </summary>
public class MsgCenter : MonoBehaviour
{
    public string CenterName;

    private enum CenterType
    {
        NetworkCenter = 0,
        GUICenter,
        GamePlayCenter,
        DebugCenter,
        Count
    }

    public static MsgCenter GamePlayCenter
    {
        get { return Instance[(int)CenterType.GamePlayCenter]; }
    }

    public static MsgCenter NetworkCenter
    {
        get { return Instance[(int)CenterType.NetworkCenter]; }
    }

    public static MsgCenter GUICenter
    {
        get { return Instance[(int)CenterType.GUICenter]; }
    }

    public static MsgCenter DebugCenter
    {
        get { return Instance[(int)CenterType.DebugCenter]; }
    }

    /// <summary>
    /// Filled lazily by Instance and indexed by CenterType, so it holds Count (four) centers.
    /// </summary>
    private static MsgCenter[] instance = null;
    private static GameObject s_object;

    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>The instance.</value>
    public static MsgCenter[] Instance
    {
        get
        {
            if (instance == null)
            {
                // All centers share this one GameObject. OnEnable runs as each component is added
                // to the active object and records it in s_object, so every later component on it
                // passes SetInstance.
                var obj = new GameObject("__MsgCenter");
                instance = new MsgCenter[(int)CenterType.Count];
                for (int i = 0; i < instance.Length; i++)
                {
                    instance[i] = obj.AddComponent<MsgCenter>();
                    instance[i].CenterName = System.Enum.GetName(typeof(CenterType), i);
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Accepts the first GameObject it sees and any later call with that same object. A MsgCenter
    /// enabled on any other GameObject gets false and removes itself in OnEnable.
    /// </summary>
    private static bool SetInstance(GameObject instObj)
    {
        if (s_object != null && s_object != instObj)
        {
            return false;
        }
        s_object = instObj;

        return true;
    }

    private void OnEnable()
    {
        if (!SetInstance(gameObject))
        {
            DestroyImmediate(this);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Reading Instance here forces the centers to be created before their first use.
    /// </summary>
    public static void Init()
    {
        if (Instance == null)
        {
            DebugLog.Log("WTF!");
        }
    }

    /// <summary>
    /// The listener map. int:MsgType, Delegate:OnMsgDelegate.
    /// </summary>
    private readonly Dictionary<int, ArrayList> listenerMap = new Dictionary<int, ArrayList>();

    /// <summary>
    /// The delayed messages.
    /// </summary>
    private readonly List<MsgBase> delayedMsgs = new List<MsgBase>();

    #region Interface

    /// <summary>
    /// Adds the listener.
    /// </summary>
    public void AddListener(OnMsgDelegate newListenerDelegate, int type)
    {
        // The list for a type is created on its first registration. The Contains check means a
        // second AddListener with the same delegate and type has no effect.
        if (!listenerMap.ContainsKey(type))
        {
            listenerMap[type] = new ArrayList();
        }

        if (!listenerMap[type].Contains(newListenerDelegate))
        {
            listenerMap[type].Add(newListenerDelegate);
        }

        DebugLog.LogFilter(DebugFilter.msg, CenterName + "addListener :" + type);
    }

    public void AddListener(OnMsgDelegate newListenerDelegate, MsgInternalDefine type)
    {
        var realType = (int)type;
        AddListener(newListenerDelegate, realType);
    }

    /// <summary>
    /// Removes the listener.
    /// </summary>
    public void RemoveListener(OnMsgDelegate listenerDelegate, int type)
    {
        if (!listenerMap.ContainsKey(type))
        {
            return;
        }

        if (listenerMap[type].Contains(listenerDelegate))
        {
            listenerMap[type].Remove(listenerDelegate);
        }

        // Dropping empty lists keeps the ContainsKey test in InternalSendMsg equivalent to "this
        // type has at least one listener".
        if (listenerMap[type].Count == 0)
        {
            listenerMap.Remove(type);
        }

        DebugLog.LogFilter(DebugFilter.msg, CenterName + "removeListener :" + type);
    }

    public void RemoveListener(OnMsgDelegate listenerDelegate, MsgInternalDefine type)
    {
        var realType = (int)type;
        RemoveListener(listenerDelegate, realType);
    }

    public void ClearListener()
    {
        listenerMap.Clear();
    }

    public static void ClearAllListener()
    {
        // Returns before touching Instance, so clearing never creates the centers.
        if (instance == null) return;

        for (int i = 0; i < Instance.Length; i++)
        {
            if (i == (int)CenterType.NetworkCenter) continue;//网络消息比较特别，应该在重启场景后，把它的监听器也重置了
            if (Instance[i] != null)
            {
                Instance[i].ClearListener();
                // Pending delayed messages are discarded too, so nothing queued before the clear
                // reaches listeners registered after it.
                Instance[i].delayedMsgs.Clear();
            }
        }
        Debug.Log("MsgCenter.ClearAllListener------------------->>");
    }

    /// <summary>
    /// Send Message.
    /// </summary>
    public void SendMsg(MsgBase msg)
    {
        InternalSendMsg(msg);
    }

    /// <summary>
    /// Send delayed message.
    /// </summary>
    public void SendDelayMsg(MsgBase msg)
    {
        lock (thisLock)
        {
            DebugLog.LogFilter(DebugFilter.msg, "Add delay msg :" + msg);
            delayedMsgs.Add(msg);
        }
    }

    void Update()
    {
        lock (thisLock)
        {
            if (delayedMsgs.Count > 0)
            {
                // Dispatching from a snapshot lets a listener call SendDelayMsg during this loop
                // without disturbing the iteration. The lock is reentrant on the same thread, so
                // that call does not block, and its message goes out on the next Update.
                var msgs = new MsgBase[delayedMsgs.Count];
                delayedMsgs.CopyTo(msgs);
                foreach (var delayMsg in msgs)
                {
                    delayedMsgs.Remove(delayMsg);
                    InternalSendMsg(delayMsg);
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// The thisLock.
    /// </summary>
    readonly UnityEngine.Object thisLock = new UnityEngine.Object();

    /// <summary>
    /// Listeners run synchronously on the caller's thread, in the order they were added.
    /// </summary>
    private void InternalSendMsg(MsgBase msg)
    {
        int type = msg.type;

        if (!listenerMap.ContainsKey(type))
        {
            return;
        }

        DebugLog.LogFilter(DebugFilter.msg, CenterName + " send msg :" + msg);

        // Iterating a copy lets a listener add or remove listeners for this type while it is being
        // called. A listener removed mid-dispatch still receives this message because it is in the
        // copy.
        var delegates = listenerMap[type].ToArray();
        foreach (OnMsgDelegate del in delegates)
        {
            del(msg);
        }
    }
}
