using Message;
using UnityEngine;

/// <summary>
/// Hands each reply decoded by NetMessageCenter on: the replies that carry the player's state
/// (login, full info, hero, troop and resource updates, being attacked, kick-out, errors) go to
/// their records first, then every reply goes to MailBoxManager, which passes those it does not
/// handle to MsgCenter.NetworkCenter, and last to MsgTools for a request waiting on it.
/// </summary>
public class MsgRetransmission
{
    public void SendMsg(short type, IInGameMessage msg)
    {
        switch (type)
        {
            case MessageType.GC_LOGIN_RESULT:
                OnLoginResult((GcLoginResult)msg);
                break;
            case MessageType.GC_ALL_INFO:
                RecordManager.Instance().OnReceivedAllInfo((GcAllInfo)msg);
                break;
            case MessageType.GC_RECORD_HERO_INFO:
                RecordManager.Instance().CurrentMapData.ReadHeroDataFromNetMessage((GcRecordHeroInfo)msg);
                break;
            case MessageType.GC_TROOP_INFO:
                RecordManager.Instance().CurrentMapData.ReadTroopDataFromNetMessage(((GcTroopInfo)msg).TroopProducedRecords);
                break;
            case MessageType.GC_RESOURCE_INFO:
                RecordManager.Instance().CurrentMapData.ReadResourceDataFromNetMessage((GcResourceInfo)msg);
                break;
            case MessageType.GC_PLAYER_BE_ATTACKED:
                PlayerNetStateManager.getInstance().OnBeAttacked(((GcPlayerBeAttacked)msg).BattleTime);
                break;
            case MessageType.GC_KICK_OUT:
                NetMessageCenter.Instance.ShurtDown(Localization.instance.Get("HINT_SERVER_CONNECTION_LOST_CONTENT"));
                break;
            case MessageType.GC_SIMPLE_MESSAGE:
                NetMessageCenter.Instance.RecodeFailedMessage((GcSimpleMessage)msg);
                break;
        }

        MailBoxManager.Instance.OnReceivedMsg(type, msg);
        MsgTools.Instance.ChechWaitResponse(type, msg);
    }

    /// <summary>
    /// A successful login sets the player id, the session every later message carries and the
    /// server clock. A refused one leaves the client logged out; a version refusal offers the
    /// download page.
    /// </summary>
    private void OnLoginResult(GcLoginResult msg)
    {
        PlayerNetStateManager state = PlayerNetStateManager.getInstance();
        if (!msg.Result)
        {
            state.IsLoginInSuccess = false;
            Debug.LogWarning("login refused: " + (GcLoginResultEnum)msg.ErrorCode);
            if (msg.ErrorCode == (byte)GcLoginResultEnum.wrongVersion)
            {
                MessageBoxManager.Instance.OpenMessageBoxOkCancel(Localization.instance.Get("HINT_SERVER_WRONG_VERSION_TITLE"), Localization.instance.Get("HINT_SERVER_WRONG_VERSION_CONTENT"), "OK", string.Empty, state.JumpToNewVersionDownloadPage, 1, MessageBoxManager.MessageBoxType.OkCancel);
            }
            return;
        }

        MapDataCollection.PlayerId = msg.PlayerId;
        MapDataCollection.SessionId = msg.SessionId;
        MapDataCollection.HasBinded = msg.IsBind;
        MapDataCollection.LastOnLineTime = msg.LastOpTime;
        TimerManager.LoginTimeFromServer = msg.ServerCurTime;
        RecordManager.Instance().OnLoginResult(msg.ErrorCode == (byte)GcLoginResultEnum.newPlayer);
        state.IsLoginInSuccess = true;
    }
}
