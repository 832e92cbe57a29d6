/*
 * Receives simple notifications from the server and shows them as message boxes. Init must be
 * called to register with the network message center. A notification is shown at once only in
 * building mode with no loading screen. Otherwise it is queued and Level is asked to check for it,
 * and ShowAllQueueNotify later shows and empties the queue.
 */
using UnityEngine;
using System.Collections;
using Message;
using System.Collections.Generic;

class GameServerNoticeManager
{
	/// <summary>
	/// volatile plus the lock below give double-checked creation: the second null test inside the
	/// lock stops two threads from each creating an instance.
	/// </summary>
	private static volatile GameServerNoticeManager _instance;
	private static readonly object Lock = new object();
	private Queue<Message.GcSimpleNotification> _notifications = new Queue<Message.GcSimpleNotification>();
	private GameServerNoticeManager()
	{
	}

	public static GameServerNoticeManager Instance
	{
		get
		{
			if (_instance == null)
			{
				lock (Lock)
				{
					if (_instance == null)
						_instance = new GameServerNoticeManager();
				}
			}

            return _instance;
        }
    }

    /// <summary>
    /// Stops Level's notice checking and drops every queued notification without showing it.
    /// </summary>
    public void Reset()
    {
		Level.Instance.StartCheckNoticeAndShow(false);
		Debug.Log("GameServerNoticeManager reset!");
        _notifications.Clear();
    }

    public void Init()
    {
        MsgCenter.NetworkCenter.AddListener(OnNetworkMessage, MsgInternalDefine.Network);
    }

    void OnNetworkMessage(MsgBase msg)
    {
        if (this == null) return;

        // Bodies that are not network messages are ignored.
        var amsg = msg.msgBody as AbstractNetMessage;
        if (amsg == null) return;
        if (amsg.Type == Message.MessageType.GC_SIMPLE_NOTIFICATION)
        {
			if (Level.Instance != null 
				&& Level.Instance.gameScene != null 
				&& Level.Instance.gameScene.GameMode == GameMode.BuildingMode
				&& !LoadManager.Instance.IsLoadingScreenShown())
			{
				Debug.LogWarning("recieved GC_SIMPLE_NOTIFICATION:" + amsg + ", in mode:" + Level.Instance.gameScene.GameMode);	
				ShowNotify(amsg as GcSimpleNotification);
			}
			else
			{
				// This branch also runs when Level.Instance or gameScene is null, so GameMode is
				// read only when both exist.
				Debug.LogWarning("recieved GC_SIMPLE_NOTIFICATION not in building mode:" + amsg + ", in mode:" + (Level.Instance != null && Level.Instance.gameScene != null ? Level.Instance.gameScene.GameMode.ToString() : "none"));	

				var noti = amsg as GcSimpleNotification;
				_notifications.Enqueue(noti);

				// check if in home scene
				if (Level.Instance != null)
					Level.Instance.StartCheckNoticeAndShow(true);
				
			}
        }
    }

    /// <summary>
    /// Shows the queued notifications in arrival order, then clears the queue.
    /// </summary>
    public void ShowAllQueueNotify()
    {
        if (_notifications.Count == 0)
        {
            return;
        }
        Debug.LogWarning("ShowAllQueueNotify");
        foreach (var notification in _notifications)
        {
            ShowNotify(notification);
        }
        _notifications.Clear();
    }

	public void ShowNotify(GcSimpleNotification notify)
	{
		MessageBoxManager.Instance.OpenMessageBoxServerNotice(notify.Notification);
	}
}
