/*
 * Keeps the local player's owned title ids and worn title, filled from server messages once Init
 * registers the network listener. A GcTitleInfo message replaces both. A successful
 * GcSetCurrentTitleResult updates the worn title, closes an open title selection view and asks the
 * UI to refresh player info. ChangeCurrentTitle only sends the request, so the worn id changes
 * only when the result arrives. Static helpers look titles up in the config data and wrap a name
 * in coloured title markup.
 */
using System;
using System.Collections.Generic;
using AutoGenerate.Data;
using AutoGenerate.Type;
using Message;
using UnityEngine;

public class TitleManager
{
    #region fields
    /// <summary>
    /// volatile together with the lock gives double-checked creation, so threads racing on first
    /// access get one instance.
    /// </summary>
    static volatile TitleManager _instance = null;
    static readonly object Lock = new object();

    /// <summary>
    /// Worn title id, changed only by server messages and never directly by ChangeCurrentTitle.
    /// </summary>
    protected int _currTitleId;

    protected PlayerTitleType _currTitleType;

    /// <summary>
    /// 拥有的称号列表
    /// </summary>
    protected List<int> _titleList = new List<int>();

    protected string _currTitleName = string.Empty;
    #endregion

    private TitleManager()
    {
    }

    public static TitleManager Instance
    {
        get
        {
            if (null == _instance)
            {
                lock (Lock)
                {
                    if (null == _instance)
                    {
                        _instance = new TitleManager();
                    }
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// Title state is updated only after this registers the listener.
    /// </summary>
    public void Init()
    {
        MsgCenter.NetworkCenter.AddListener(OnResiveNetMsg, MsgInternalDefine.Network);
    }

    private void OnResiveNetMsg(MsgBase msg)
    {
        if (null == this) return;

        // Messages that are not AbstractNetMessage, and types other than the two title messages,
        // are ignored.
        AbstractNetMessage message = msg.msgBody as AbstractNetMessage;
        if (null == message)
        {
            return;
        }

        switch (message.Type)
        {
            case GcTitleInfo.MsgType:
                OnTitleListMsg(message as GcTitleInfo);
                break;
            case GcSetCurrentTitleResult.MsgType:
                OnTitleChangeResult(message as GcSetCurrentTitleResult);
                break;
        }
    }

    public enum FillStyle
    {
        OneLineWithAngleBrackets = 0,

        TwoLineWithBrackets = 1,

        OnlyTitle = 2
    }

    /// <summary>
    /// 根据称号Id 把玩家称号加到名字上
    /// </summary>
    /// <param name="originName"></param>
    /// <param name="playerTitle"></param>
    /// <param name="style"></param>
    /// <returns></returns>
    public static string FillPlayerNameWithTitle(string originName, int playerTitle, FillStyle style)
    {
        // An id of zero or below means no title, and the name is returned unchanged.
        if (playerTitle <= 0)
        {
            return originName;
        }

        string ret = string.Empty;

        string titleName, titleColor;
        PlayerTitleType titleType;

        // An unknown id gives an empty name and colour, so the markup still appears with empty
        // contents.
        RetrieveTitleInfo(playerTitle, out titleType, out titleName, out titleColor);

        switch (style)
        {
            // For example, with colour ff0000, title Hero and name Bob, a prefix title gives
            // [ff0000]<Hero>[-]Bob and any other type gives Bob[ff0000]<Hero>[-].
            case FillStyle.OneLineWithAngleBrackets:
                if (titleType == PlayerTitleType.Prefix)
                {
                    ret = string.Format("[{0}]<{1}>[-]{2}",titleColor, titleName, originName);
                }
                else
                {
                    ret = string.Format("{2}[{0}]<{1}>[-]", titleColor, titleName, originName);
                }
                break;

            case FillStyle.TwoLineWithBrackets:
                // The name goes on the first line and the coloured title on the second, whatever
                // the title type.
                ret = string.Format("{2}\n[{0}]<{1}>[-]", titleColor, titleName, originName);
                break;

            case FillStyle.OnlyTitle:
                ret = string.Format("[{0}]{1}[-]",titleColor, titleName);
                break;

        }

        // A style outside the three cases returns an empty string.
        return ret;
    }

    void OnTitleChangeResult(GcSetCurrentTitleResult result)
    {
        // A failed or null result leaves the current title unchanged.
        if (result != null && result.Result)
        {
            _currTitleId = (int)result.CurrentTitle;
            ViewTitleSelection view = UIManager.Instance.GetViewByType(typeof (ViewTitleSelection)) as ViewTitleSelection;
           
            if (view != null && view.gameObject.activeSelf)
            {
                // The selection view is closed only if it is open.
                view.DeActive();
            }

            //刷新界面上的玩家信息
            MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onChangePlayerInfo));
        }
    }

    /// <summary>
    /// 外部通过此属性获取当前拥有的称号列表
    /// </summary>
    public List<int> TitleIdList
    {
        get
        {
            // Returns the live list, not a copy. OnTitleListMsg clears and refills this same
            // instance, so callers see updates, and any change a caller makes alters the manager's
            // state.
            return _titleList;
        }
    }

    /// <summary>
    /// 外部通过此属性获取当前佩戴的称号
    /// </summary>
    public int CurrentPlayerTitleId
    {
        get
        {
            return _currTitleId;
        }
    }

    //设置称号信息
    protected void OnTitleListMsg(GcTitleInfo info)
    {
        if (info != null)
        {
            _currTitleId = (int)info.CurrentTitle;
            // The list is replaced by the server's list, not merged with it.
            TitleIdList.Clear();
            TitleIdList.AddRange(info.TitleList);

            MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onChangePlayerInfo));
        }
    }

    public static string GetTitleNameByTitleId(int id)
    {
        PlayerTitleBase data =
            CharacterDefineData.Instance.Manager.PlayerTitleBaseData.GetPropertyByKeyName(id);
        if (data != null)
        {
            // Logs a warning on every successful lookup; a missing id returns an empty string
            // instead.
            Debug.LogWarning(id + data.MultiLanguage);
            return LeLocalization.Dynamic.Get(data.MultiLanguage);
        }
        return String.Empty;
    }

    public static void RetrieveTitleInfo(int Id, out PlayerTitleType type, out string titleName, out string titleColor)
    {
        PlayerTitleBase data =
            CharacterDefineData.Instance.Manager.PlayerTitleBaseData.GetPropertyByKeyName(Id);

        if (data != null)
        {
            type = data.Type;
            titleName = LeLocalization.Dynamic.Get(data.MultiLanguage);
            titleColor = data.TitleColor;
        }
        else
        {
            // A missing id logs an error and yields the default type with empty strings, so the
            // out values are always assigned.
            DebugLog.LogError("the title id can not be found" + Id);
            type = default(PlayerTitleType);
            titleName = string.Empty;
            titleColor = string.Empty;
        }
    }

    //更换当前称号
    public void ChangeCurrentTitle(int id)
    {
        // Choosing the title already worn sends nothing. Otherwise a loading animation starts, and
        // the new id is stored only when the success result arrives.
        if (id != CurrentPlayerTitleId)
        {
            CgSetCurrentTitle cg = new CgSetCurrentTitle(MapDataCollection.PlayerId, id);
            LoadManager.Instance.PlayLoadingAnim();
            MsgTools.Instance.SendMsgAndWaitResponse(cg, null, -1, null);
        }
    }
}
