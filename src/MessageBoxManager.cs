/*
 * Keeps one lazily created, lock-guarded singleton that loads message boxes from Resources
 * prefabs, places them under the UI camera and reuses them by their BoxType. Boxes are shown in
 * two ways. Cost, CostOkCancel, EnterShop, HeroRecharge, HeroLevelUpNew and InventoryInfo open at
 * once and become the current box. OkCancel, OkCancleCantClose and ServerNotice requests are
 * queued as MsgBoxEventData and shown one at a time. Update must be called each frame: when the
 * current box is missing or inactive, it clears that box and runs the next queued event. Reset
 * destroys the pooled boxes and drops every queued event.
 */
using System;
using System.Collections.Generic;

internal class MessageBoxManager
{
    /// <summary>
    /// Each value picks a prefab in CreateMessageBox. OkCancel and OkCancleCantClose share one
    /// prefab, and the second only turns off closing.
    /// </summary>
    public enum MessageBoxType
    {
        OkCancel,
        Cost,
        EnterShop,
        HeroLevelUp,
        InventoryInfo,
        FirstEnterGame,
        FirstNickName,
        ChangeName,
        Login,
        FirstCreateID,
        CreateID,
        SwitchAccountWarning,
        SwitchAccountCountDown,
        CostOkCancel,
        HeroRecharge,
        HeroLevelUpNew,
        OkCancleCantClose,
        ServerNotice
    }

    /// <summary>
    /// A queued show request. For OkCancel types, datas holds title, message, ok label and cancel
    /// label in that order. For ServerNotice it holds only the notice text. del and delParam are
    /// passed on to the box's Open.
    /// </summary>
    private class MsgBoxEventData
    {
        public MessageBoxType boxType;

        public string[] datas;

        public ItemButton.OnButtonIdxPressedDelegate del;

        public int delParam;

        public MessageBoxCost.OnRefreshMsgContentDelegate refreshDel;
    }

    /// <summary>
    /// Marked volatile so the double-checked lock in Instance never hands another thread a
    /// half-built object.
    /// </summary>
    private static volatile MessageBoxManager _instance;

    private static readonly object Lock = new object();

    /// <summary>
    /// The box treated as on screen. Update only advances the queue when this is null or inactive.
    /// The direct Open methods overwrite it without looking at the queue.
    /// </summary>
    private MessageBoxBase _curRunMsgBox;

    /// <summary>
    /// Pool that GetMessageBox searches first and fills as it creates boxes.
    /// </summary>
    private readonly List<MessageBoxBase> _messageBoxList = new List<MessageBoxBase>();

    /// <summary>
    /// FIFO of requests waiting for the current box to go away.
    /// </summary>
    private readonly Queue<MsgBoxEventData> _eventQueue = new Queue<MsgBoxEventData>();

    public static MessageBoxManager Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (Lock)
                {
                    if (_instance == null)
                    {
                        _instance = new MessageBoxManager();
                    }
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Private, so the only instance is the one built by Instance.
    /// </summary>
    private MessageBoxManager()
    {
    }

    /// <summary>
    /// Skips entries Unity already reports as destroyed. After the pool and queue are emptied, the
    /// next GetMessageBox builds a fresh box from its prefab. _curRunMsgBox is not touched here.
    /// </summary>
    public void Reset()
    {
        foreach (MessageBoxBase messageBox in _messageBoxList)
        {
            if (messageBox != null)
            {
                UnityEngine.Object.Destroy(messageBox.gameObject);
            }
        }
        _messageBoxList.Clear();
        ClearEvent();
    }

    /// <summary>
    /// Maps the type to a prefab path and throws ArgumentOutOfRangeException for any other value.
    /// Returns null if the prefab fails to load. The result is not pooled here; GetMessageBox adds
    /// it.
    /// </summary>
    private MessageBoxBase CreateMessageBox(MessageBoxType type)
    {
        UnityEngine.GameObject gameObject;
        switch (type)
        {
        case MessageBoxType.OkCancel:
        case MessageBoxType.OkCancleCantClose:
            gameObject = UnityEngine.Resources.Load("ui/MessageBox/MessageBoxOkCancel") as UnityEngine.GameObject;
            break;
        case MessageBoxType.Cost:
            gameObject = UnityEngine.Resources.Load("ui/MessageBox/MessageBoxCost") as UnityEngine.GameObject;
            break;
        case MessageBoxType.EnterShop:
            gameObject = UnityEngine.Resources.Load("ui/MessageBox/MessageBoxEnterShop") as UnityEngine.GameObject;
            break;
        case MessageBoxType.HeroLevelUp:
            gameObject = UnityEngine.Resources.Load("ui/MessageBox/MessageBoxHeroLevelUp") as UnityEngine.GameObject;
            break;
        case MessageBoxType.InventoryInfo:
            gameObject = UnityEngine.Resources.Load("ui/MessageBox/MessageBoxInventoryInfo") as UnityEngine.GameObject;
            break;
        case MessageBoxType.FirstEnterGame:
            gameObject = UnityEngine.Resources.Load("ui/Login/ViewFirstEnterGame") as UnityEngine.GameObject;
            break;
        case MessageBoxType.FirstNickName:
            gameObject = UnityEngine.Resources.Load("ui/Login/ViewFirstNickName") as UnityEngine.GameObject;
            break;
        case MessageBoxType.ChangeName:
            gameObject = UnityEngine.Resources.Load("ui/Login/ViewChangeName") as UnityEngine.GameObject;
            break;
        case MessageBoxType.Login:
            gameObject = UnityEngine.Resources.Load("ui/Login/ViewLogin") as UnityEngine.GameObject;
            break;
        case MessageBoxType.FirstCreateID:
            gameObject = UnityEngine.Resources.Load("ui/Login/ViewFirstCreateID") as UnityEngine.GameObject;
            break;
        case MessageBoxType.CreateID:
            gameObject = UnityEngine.Resources.Load("ui/Login/DebugLoginView") as UnityEngine.GameObject;
            break;
        case MessageBoxType.SwitchAccountWarning:
            gameObject = UnityEngine.Resources.Load("ui/Login/MessageBoxChangeAccountConfirm") as UnityEngine.GameObject;
            break;
        case MessageBoxType.SwitchAccountCountDown:
            gameObject = UnityEngine.Resources.Load("ui/Login/MessageBoxChangeAccountDelay") as UnityEngine.GameObject;
            break;
        case MessageBoxType.CostOkCancel:
            gameObject = UnityEngine.Resources.Load("ui/MessageBox/MessageBoxCostOkCancel") as UnityEngine.GameObject;
            break;
        case MessageBoxType.HeroRecharge:
            gameObject = UnityEngine.Resources.Load("ui/MessageBox/MessageBoxHeroRecharge") as UnityEngine.GameObject;
            break;
        case MessageBoxType.HeroLevelUpNew:
            gameObject = UnityEngine.Resources.Load("ui/MessageBox/MessageBoxHeroLevelUpNew") as UnityEngine.GameObject;
            break;
        case MessageBoxType.ServerNotice:
            gameObject = UnityEngine.Resources.Load("ui/MessageBox/MessageBoxServerNotice") as UnityEngine.GameObject;
            break;
        default:
            throw new ArgumentOutOfRangeException("type");
        }
        if (gameObject != null)
        {
            gameObject = UnityEngine.Object.Instantiate(gameObject) as UnityEngine.GameObject;
            // The parent is set before scale and position, so both are local to the UI camera.
            gameObject.transform.parent = UIManager.Instance.uiCamera.transform;
            gameObject.transform.localScale = UnityEngine.Vector3.one;
            MessageBoxBase component = gameObject.GetComponent<MessageBoxBase>();
            // Depth comes from the box's own ZPos, for example -200 for OkCancel and ServerNotice.
            gameObject.transform.localPosition = new UnityEngine.Vector3(0f, 0f, component.ZPos);
            return component;
        }
        return null;
    }

    private void AddEvent(MsgBoxEventData eventData)
    {
        _eventQueue.Enqueue(eventData);
    }

    public void ClearEvent()
    {
        _eventQueue.Clear();
    }

    /// <summary>
    /// Returns null on an empty queue. With dequeue set it removes the head; otherwise it leaves
    /// the queue unchanged.
    /// </summary>
    private MsgBoxEventData PeekNextEvent(bool dequeue)
    {
        if (_eventQueue.Count == 0)
        {
            return null;
        }
        if (dequeue)
        {
            return _eventQueue.Dequeue();
        }
        return _eventQueue.Peek();
    }

    /// <summary>
    /// Runs at most one queued request per call. Both OkCancel types reuse the pooled OkCancel box.
    /// Events of any other type than the handled ones are dequeued and dropped.
    /// </summary>
    private void ExcNextEvent()
    {
        if (_eventQueue.Count == 0)
        {
            return;
        }
        MsgBoxEventData msgBoxEventData = _eventQueue.Dequeue();
        if (msgBoxEventData != null)
        {
            switch (msgBoxEventData.boxType)
            {
            case MessageBoxType.OkCancleCantClose:
            case MessageBoxType.OkCancel:
            {
                MessageBoxOkCancel messageBoxOkCancel = Instance.GetMessageBox(MessageBoxType.OkCancel) as MessageBoxOkCancel;
                string tile = string.Empty;
                string msg = string.Empty;
                string ok = string.Empty;
                string cancel = string.Empty;
                // Missing entries stay empty. For example, datas of length 2 gives a title and
                // message but an empty cancel label, which makes the box show a single centered OK
                // button.
                if (msgBoxEventData.datas.Length > 0)
                {
                    tile = msgBoxEventData.datas[0];
                }
                if (msgBoxEventData.datas.Length > 1)
                {
                    msg = msgBoxEventData.datas[1];
                }
                if (msgBoxEventData.datas.Length > 2)
                {
                    ok = msgBoxEventData.datas[2];
                }
                if (msgBoxEventData.datas.Length > 3)
                {
                    cancel = msgBoxEventData.datas[3];
                }
                // While the loading view's root is active, the box is attached to the loading
                // camera so it appears over the loading screen.
                if (LoadManager.Instance.viewLoading != null && LoadManager.Instance.viewLoading.uiRoot.gameObject.activeSelf)
                {
                    messageBoxOkCancel.transform.parent = LoadManager.Instance.viewLoading.uiCamera.transform;
                }
                else
                {
                    messageBoxOkCancel.transform.parent = UIManager.Instance.uiCamera.transform;
                }
                messageBoxOkCancel.transform.localPosition = new UnityEngine.Vector3(0f, 0f, -200f);
                messageBoxOkCancel.transform.localScale = UnityEngine.Vector3.one;
                messageBoxOkCancel.Open(tile, msg, ok, cancel, msgBoxEventData.del, msgBoxEventData.delParam);
                _curRunMsgBox = messageBoxOkCancel;
                // Reset to true on every show, because the pooled box may still hold false from an
                // earlier OkCancleCantClose request.
                messageBoxOkCancel.SetCanColse(true);
                if (msgBoxEventData.boxType == MessageBoxType.OkCancleCantClose)
                {
                    messageBoxOkCancel.SetCanColse(false);
                }
                break;
            }
            case MessageBoxType.ServerNotice:
            {
                // If the prefab is missing, the event is still consumed and nothing is shown. The
                // next Update then moves on to the following event.
                MessageBoxServerNotice messageBoxServerNotice = Instance.GetMessageBox(MessageBoxType.ServerNotice) as MessageBoxServerNotice;
                if (messageBoxServerNotice != null)
                {
                    _curRunMsgBox = messageBoxServerNotice;
                    messageBoxServerNotice.Open(msgBoxEventData.datas[0]);
                }
                break;
            }
            }
        }
    }

    public void Update()
    {
        // The condition reduces to: no current box, the box reports not active, or its GameObject
        // is inactive.
        if (_curRunMsgBox == null || (_curRunMsgBox != null && (!_curRunMsgBox.IsActive() || !_curRunMsgBox.gameObject.activeSelf)))
        {
            _curRunMsgBox = null;
            ExcNextEvent();
        }
    }

    /// <summary>
    /// Called when the notice is tapped. If the next queued event is also a ServerNotice, its text
    /// replaces the current text on the same box and the event is dequeued, so chained notices skip
    /// the close and reopen. Otherwise the box closes, and Update later runs whatever is queued.
    /// </summary>
    public void ShowNextSystemNoticeIfExist()
    {
        if (_curRunMsgBox != null && _curRunMsgBox is MessageBoxServerNotice)
        {
            MsgBoxEventData msgBoxEventData = PeekNextEvent(false);
            if (msgBoxEventData != null && msgBoxEventData.boxType == MessageBoxType.ServerNotice)
            {
                MessageBoxServerNotice messageBoxServerNotice = _curRunMsgBox as MessageBoxServerNotice;
                messageBoxServerNotice.Text = msgBoxEventData.datas[0];
                PeekNextEvent(true);
                AudioManager.Instance.PlayClip("sfx_inform_tapnext", AudioManager.AudioType.sfx, false, false);
            }
            else
            {
                AudioManager.Instance.PlayClip("sfx_inform_tapclose", AudioManager.AudioType.sfx, false, false);
                _curRunMsgBox.Close();
            }
        }
    }

    /// <summary>
    /// Linear search by BoxType, then lazy creation. A null result from CreateMessageBox is
    /// returned but not pooled.
    /// </summary>
    public MessageBoxBase GetMessageBox(MessageBoxType type)
    {
        foreach (MessageBoxBase messageBox in _messageBoxList)
        {
            if (messageBox.BoxType == type)
            {
                return messageBox;
            }
        }
        MessageBoxBase messageBoxBase = CreateMessageBox(type);
        if (messageBoxBase != null)
        {
            _messageBoxList.Add(messageBoxBase);
        }
        return messageBoxBase;
    }

    /// <summary>
    /// Closes the current box only if it is active and IsWaitDel reports that it waits on this
    /// delegate.
    /// </summary>
    public void ClostWaitDelBox(ItemButton.OnButtonIdxPressedDelegate del)
    {
        if (_curRunMsgBox != null && _curRunMsgBox.IsActive() && _curRunMsgBox.IsWaitDel(del))
        {
            _curRunMsgBox.Close();
        }
    }

    /// <summary>
    /// Bypasses the queue. The cast result is used without a null check, so a missing prefab raises
    /// NullReferenceException here.
    /// </summary>
    public void OpenMessageBoxCost(string tile, string msg, string subMsg, string subIcon, ItemButton.OnButtonIdxPressedDelegate del, int delParam, MessageBoxCost.OnRefreshMsgContentDelegate refreshDel = null)
    {
        MessageBoxCost messageBoxCost = Instance.GetMessageBox(MessageBoxType.Cost) as MessageBoxCost;
        messageBoxCost.Open(tile, msg, subMsg, subIcon, del, delParam, refreshDel);
        _curRunMsgBox = messageBoxCost;
    }

    /// <summary>
    /// Creates and pools the box if it does not exist yet, only to ask whether it is active.
    /// </summary>
    public bool IsMessageBoxActive(MessageBoxType messageBoxType)
    {
        return Instance.GetMessageBox(messageBoxType).IsActive();
    }

    public void OpenMessageBoxCostOkCancel(string tile, string msg, string subMsg1, string subIcon1, string subMsg2, string subIcon2, string ok, string cancel, ItemButton.OnButtonIdxPressedDelegate del, int delParam)
    {
        MessageBoxCostOkCancel messageBoxCostOkCancel = Instance.GetMessageBox(MessageBoxType.CostOkCancel) as MessageBoxCostOkCancel;
        messageBoxCostOkCancel.Open(tile, msg, subMsg1, subIcon1, subMsg2, subIcon2, ok, cancel, del, delParam);
        _curRunMsgBox = messageBoxCostOkCancel;
    }

    public void OpenMessageBoxEnterShop(string tile, string msg, string icon, ItemButton.OnButtonIdxPressedDelegate del, int delParam)
    {
        MessageBoxEnterShop messageBoxEnterShop = Instance.GetMessageBox(MessageBoxType.EnterShop) as MessageBoxEnterShop;
        messageBoxEnterShop.Open(tile, msg, icon, del, delParam);
        _curRunMsgBox = messageBoxEnterShop;
    }

    /// <summary>
    /// Only enqueues the notice. It appears on a later Update, once no box is active.
    /// </summary>
    public void OpenMessageBoxServerNotice(string msg)
    {
        MsgBoxEventData msgBoxEventData = new MsgBoxEventData();
        msgBoxEventData.boxType = MessageBoxType.ServerNotice;
        msgBoxEventData.datas = new string[1];
        msgBoxEventData.datas[0] = msg;
        AddEvent(msgBoxEventData);
    }

    public void OpenMessageBoxHeroRecharge(HeroBase hero, int skillIdx, ItemButton.OnButtonIdxPressedDelegate del)
    {
        MessageBoxHeroRecharge messageBoxHeroRecharge = Instance.GetMessageBox(MessageBoxType.HeroRecharge) as MessageBoxHeroRecharge;
        messageBoxHeroRecharge.Open(hero, skillIdx, del);
        _curRunMsgBox = messageBoxHeroRecharge;
    }

    /// <summary>
    /// A different-type box that is active is asked to close so the queued request can run on a
    /// coming Update. An active box of the same type stays open and the request waits.
    /// MessageBoxOkCancel ignores Close while it cannot be closed.
    /// </summary>
    public void OpenMessageBoxOkCancel(string tile, string msg, string ok, string cancel, ItemButton.OnButtonIdxPressedDelegate del = null, int delParam = 0, MessageBoxType boxType = MessageBoxType.OkCancel)
    {
        if (_curRunMsgBox != null && _curRunMsgBox.IsActive() && _curRunMsgBox.BoxType != boxType)
        {
            _curRunMsgBox.Close();
        }
        MsgBoxEventData msgBoxEventData = new MsgBoxEventData();
        msgBoxEventData.boxType = boxType;
        msgBoxEventData.datas = new string[4];
        msgBoxEventData.datas[0] = tile;
        msgBoxEventData.datas[1] = msg;
        msgBoxEventData.datas[2] = ok;
        msgBoxEventData.datas[3] = cancel;
        msgBoxEventData.del = del;
        msgBoxEventData.delParam = delParam;
        AddEvent(msgBoxEventData);
    }

    /// <summary>
    /// MessageBoxHeroLevelUpNew.Open takes the callback before the level, unlike this method's
    /// parameter order.
    /// </summary>
    public void OpenMessageBoxHeroLevelUpNew(HeroBase heroInfo, int lastLevel, ItemButton.OnButtonIdxPressedDelegate onClose)
    {
        MessageBoxHeroLevelUpNew messageBoxHeroLevelUpNew = Instance.GetMessageBox(MessageBoxType.HeroLevelUpNew) as MessageBoxHeroLevelUpNew;
        messageBoxHeroLevelUpNew.Open(heroInfo, onClose, lastLevel);
        _curRunMsgBox = messageBoxHeroLevelUpNew;
    }

    public void OpenMessageBoxInventoryInfo(EquipmentInfo info)
    {
        MessageBoxInventoryInfo messageBoxInventoryInfo = Instance.GetMessageBox(MessageBoxType.InventoryInfo) as MessageBoxInventoryInfo;
        messageBoxInventoryInfo.Open(info);
        _curRunMsgBox = messageBoxInventoryInfo;
    }

    /// <summary>
    /// Same check as IsMessageBoxActive(HeroLevelUpNew), including creating the box on first use.
    /// </summary>
    public bool IsShowHeroLevelUpMenu()
    {
        MessageBoxBase messageBox = Instance.GetMessageBox(MessageBoxType.HeroLevelUpNew);
        return messageBox.IsActive();
    }
}
