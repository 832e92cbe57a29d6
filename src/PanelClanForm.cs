using Message;
using UnityEngine;

/// <summary>
/// The clan settings form shared by the create and edit panels: description, badge, join rule and
/// the fame a player needs when the rule is fame. The arrow buttons step through the badges, the
/// rules and the fame levels.
/// </summary>
[AddComponentMenu("UI/Panels/PanelClanForm")]
class PanelClanForm : PanelBase
{
    public const int ClanIconCount = 10;
    public const int FameStep = 100;
    public const int MaxFameToJoin = 3000;

    public UIInput InputDescription;
    public UISprite ClanIcon;
    public ItemButton ButtonIconPrev;
    public ItemButton ButtonIconNext;
    public UILabel LabelJoinType;
    public ItemButton ButtonJoinTypePrev;
    public ItemButton ButtonJoinTypeNext;
    public UILabel LabelFameToJoin;
    public ItemButton ButtonFamePrev;
    public ItemButton ButtonFameNext;
    public ItemButton ButtonSubmit;

    protected int _iconType;
    protected int _joinCondation = (int)ClanManager.JoinInCondation.free;
    protected int _fameToJoin;

    protected override void Init()
    {
        base.Init();
        ButtonIconPrev.SetBtnCallback(-1, OnIcon);
        ButtonIconNext.SetBtnCallback(1, OnIcon);
        ButtonJoinTypePrev.SetBtnCallback(-1, OnJoinType);
        ButtonJoinTypeNext.SetBtnCallback(1, OnJoinType);
        ButtonFamePrev.SetBtnCallback(-FameStep, OnFame);
        ButtonFameNext.SetBtnCallback(FameStep, OnFame);
        ButtonSubmit.SetBtnCallback(0, OnSubmit);
    }

    /// <summary>
    /// Puts the form to the given settings and shows them.
    /// </summary>
    protected void SetForm(string description, int iconType, int joinCondation, int fameToJoin)
    {
        InputDescription.text = description ?? string.Empty;
        _iconType = iconType;
        _joinCondation = joinCondation;
        _fameToJoin = Mathf.Clamp(fameToJoin, 0, MaxFameToJoin);
        RefreshForm();
    }

    protected void RefreshForm()
    {
        ClanIcon.spriteName = ClanManager.GetClanIconNameByType(_iconType);
        LabelJoinType.text = ClanManager.GetJoinTypeString(_joinCondation);
        bool byFame = _joinCondation == (int)ClanManager.JoinInCondation.fame;
        LabelFameToJoin.text = _fameToJoin.ToString();
        ButtonFamePrev.SetClickEnable(byFame && _fameToJoin > 0);
        ButtonFameNext.SetClickEnable(byFame && _fameToJoin < MaxFameToJoin);
    }

    private void OnIcon(int step)
    {
        _iconType = (_iconType + step + ClanIconCount) % ClanIconCount;
        RefreshForm();
    }

    private void OnJoinType(int step)
    {
        int first = (int)ClanManager.JoinInCondation.free;
        int count = (int)ClanManager.JoinInCondation.closed - first + 1;
        _joinCondation = first + (_joinCondation - first + step + count) % count;
        RefreshForm();
    }

    private void OnFame(int step)
    {
        _fameToJoin = Mathf.Clamp(_fameToJoin + step, 0, MaxFameToJoin);
        RefreshForm();
    }

    /// <summary>
    /// The description as typed, or null after telling the player why it cannot be used.
    /// </summary>
    protected string CheckedDescription()
    {
        string description = UtilityEx.TrimMessage(InputDescription.text ?? string.Empty);
        return UtilityEx.CheckClanDescValid(description) ? description : null;
    }

    protected void FillClanInfo(ClanInfoMacro info, string description)
    {
        info.Description = description;
        info.ClanIconType = (byte)_iconType;
        info.JoinCondation = _joinCondation;
        info.FameToJoin = _joinCondation == (int)ClanManager.JoinInCondation.fame ? _fameToJoin : 0;
    }

    protected virtual void OnSubmit(int idx)
    {
    }
}
