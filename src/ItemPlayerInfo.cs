/*
 * Fills a player row from ItemPlayerInfoData and keeps the player's UID, which the visit and
 * attack callbacks later pass to BattleLogManager to request the player's details or launch the
 * attack.
 */
using UnityEngine;

/// <summary>
/// A row of the player search list: name, level, fame and clan. Visit opens the player's base,
/// attack starts a battle against it.
/// </summary>
[AddComponentMenu("UI/Items/ItemPlayerInfo")]
class ItemPlayerInfo : ItemBase
{
    public UILabel playerName;
    public UILabel playerLv;
    public UILabel playerFame;
    public UILabel clanName;
    public UISprite clanIcon;
    public ItemButton btnVisit;
    public ItemButton btnAttack;

    /// <summary>
    /// Set by FillData and read by both callbacks, since the buttons hand them only a fixed index.
    /// </summary>
    private long _playerUID;

    public void FillData(ItemPlayerInfoData data)
    {
        _playerUID = data.playerUID;
        playerName.text = data.playerName;
        playerLv.text = data.playerLv.ToString();
        playerFame.text = data.playerFame.ToString();
        // A null or empty clan name counts as no clan: the label is blanked and the icon hidden,
        // and either widget may be left unassigned.
        bool hasClan = !string.IsNullOrEmpty(data.clanName);
        if (clanName != null)
        {
            clanName.text = hasClan ? data.clanName : string.Empty;
        }
        if (clanIcon != null)
        {
            clanIcon.gameObject.SetActive(hasClan);
            if (hasClan)
            {
                clanIcon.spriteName = data.clanIcon;
            }
        }
        // The callbacks ignore index 0 and take the player from _playerUID.
        btnVisit.SetBtnCallback(0, OnVisit);
        btnAttack.SetBtnCallback(0, OnAttack);
    }

    private void OnVisit(int idx)
    {
        BattleLogManager.Instance.RequestGetPlayerDetails(_playerUID);
    }

    private void OnAttack(int idx)
    {
        BattleLogManager.Instance.AttackPlayer(_playerUID);
    }

    public override void SetBtnEnable(bool bEnable)
    {
        btnVisit.SetClickEnable(bEnable);
        btnAttack.SetClickEnable(bEnable);
    }
}
