/// <summary>
/// Fills one raid log row with the enemy's level and name and how long ago the raid happened,
/// converting the millisecond gap to seconds for display.
/// </summary>
[UnityEngine.AddComponentMenu("UI/Items/ItemEnemyRaidInfo")]
class ItemEnemyRaidInfo : ItemBase
{
    public UILabel enemyLv;
    public UILabel enemyName;
    public UILabel raidTime;

    public void FillData(ItemEnemyRaidData data)
    {
        enemyLv.text = data.lv.ToString();
        enemyName.text = data.enemyName;
        raidTime.text = TimerManager.GetTimePassedDesc((TimerManager.GetMillisecondFromNow() - data.raidTime) / 1000);
    }
    
}
