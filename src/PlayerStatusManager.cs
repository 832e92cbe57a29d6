using Message;

/// <summary>
/// Applies the player's status as the server pushes it: crystals, shield timers, player level and
/// experience. (Being kicked out, Gc126, is MsgRetransmission's: the connection-lost box, whose OK
/// logs in again.)
/// </summary>
class PlayerStatusManager
{
    private static PlayerStatusManager _instance;
    public static PlayerStatusManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PlayerStatusManager();
            }
            return _instance;
        }
    }

    private PlayerStatusManager()
    {
    }

    /// <summary>
    /// MsgCenter drops its listeners with each scene, so every new scene registers again.
    /// </summary>
    public void RegisterListener()
    {
        MsgCenter.NetworkCenter.AddListener(OnNetworkMessage, MsgInternalDefine.Network);
    }

    private void OnNetworkMessage(MsgBase msg)
    {
        AbstractNetMessage netMessage = msg.msgBody as AbstractNetMessage;
        if (netMessage == null || Level.Instance == null || Level.Instance.PlayerRole == null)
            return;
        Role player = Level.Instance.PlayerRole;
        switch (netMessage.Type)
        {
            case 501:
                player.Crystal = ((GcCrystalUpdated)netMessage).Crystal;
                MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onChangeResourceInfo));
                break;
            case 160:
                GcShiledUpdate shield = (GcShiledUpdate)netMessage;
                MapDataCollection.UpdateShieldTime(shield.ShieldBuyCdLeftTime, shield.ShieldLeftTime);
                MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onChangeShield));
                break;
            case 150:
                PlayerSelfInfoMacro selfInfo = ((GcNoticePlayerExp)netMessage).SelfInfo;
                if (selfInfo != null)
                {
                    player.PlayerLevel = selfInfo.PlayerLevel;
                    player.PlayerExp = selfInfo.PlayerExp;
                }
                break;
        }
    }
}
