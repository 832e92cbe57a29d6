/*
 * Models a gold-producing building whose stored gold grows with elapsed time, is collected into
 * the role's storages, and can be looted in PvP. UpgradeLevel loads the per-second rate and
 * capacity for the level and registers the mine with the role's ResourceManager. SubUpdate and
 * ReadFuncRecord both call CheckTime, which adds rate times the seconds since _lastCheckTime and
 * clamps the total to capacity. CollectResource passes the stored amount to
 * ResourceManager.AddGold and keeps what comes back. TakeDamage turns accumulated damage into loot
 * taken from the same store, and the rate and stored gold are both held as byte arrays through
 * BufferBite.
 */
using System;
using UnityEngine;

internal class BuildingGoldMine : BuildingResourceBase
{
    /// <summary>
    /// Tint for the floating text that shows the collected amount in CollectResource.
    /// </summary>
    private static readonly Color collectionColor = new Color(1.0F, 0.85490196078F, 0.21176470588F); 
    /// <summary>
    /// Backing bytes for the per-second rate; null until the property is first read or written.
    /// </summary>
    byte[] _resourcePerSecByte;
    private float _resourcePerSec
    {
        get
        {
            // A read before any write seeds the bytes from BufferBite.Bite(0L), so later reads
            // never see null.
            if (_resourcePerSecByte == null)
            {
                _resourcePerSecByte = BufferBite.Bite(0L);
            }
            return BufferBite.DebiteFloat(_resourcePerSecByte);
        }
        set
        {
            _resourcePerSecByte = BufferBite.Bite(value);
        }
    }

    byte[] _accumulationGoldBytes;
    protected float _accumulationGold
    {
        get
        {
            if (_accumulationGoldBytes == null)
            {
                _accumulationGoldBytes = BufferBite.Bite(0L);
            }
            return BufferBite.DebiteFloat(_accumulationGoldBytes);
        }
        set
        {
            _accumulationGoldBytes = BufferBite.Bite(value);
        }
    }
    /// <summary>
    /// Capacity from the level table, set in UpgradeLevel; until then it is 0, so AddGold and
    /// CheckTime clamp stored gold to 0.
    /// </summary>
    int _maximumCapacity; //存储上限  

    /// <summary>
    /// Seconds value from TimerManager.GetSecondFromTodayDateTime at the last production credit; it
    /// is restored from the record and moved by OnPauseProcess.
    /// </summary>
    long _lastCheckTime;

    public BuildingGoldMine(Role role, TileMap tilemap, Vector3 pos, int buildingType, int buildSize, int blockSize)
        : base(role, tilemap, pos, buildingType, buildSize, blockSize)
    {
        _accumulationGold = 0;        
    }

    public override int UpgradeRequireMainLevel
    {
        get
        {
            // Upgrade figures read the next level's row (BuildingLevel + 1), while current stats
            // such as hit points and EXP read BuildingLevelNoneZero.
            return CharacterDefineData.Instance.Manager.GoldMinePropertyData.GetPropertyByKeyName(BuildingLevel + 1).MainBuildingLv;
        }
    }

    public override int LevelMax
    {
        // The highest level equals the number of rows in the gold mine property list.
        get { return CharacterDefineData.Instance.Manager.GoldMinePropertyData.GoldMinePropertyList.Count; }
    }

    protected override int GetHpMax
    {
        get { return CharacterDefineData.Instance.Manager.GoldMinePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).Hitpoints; }
    }

    public override int UpgradingCostGold
    {
        // Upgrades cost no gold; their price comes from UpgradingCostMana.
        get { return 0; }
    }

    public override int UpgradingCostMana
    {
        get
        {
            return CharacterDefineData.Instance.Manager.GoldMinePropertyData.GetPropertyByKeyName(BuildingLevel + 1).UpgradingCostMana;
        }
    }

    public override int UpgradingTime
    {
        get
        {
            return CharacterDefineData.Instance.Manager.GoldMinePropertyData.GetPropertyByKeyName(BuildingLevel + 1).UpgradingTime;
        }
    }

    public override int EXP
    {
        get { return CharacterDefineData.Instance.Manager.GoldMinePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).Exp; }
    }

    public AutoGenerate.Data.GoldMineProperty GetPropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.GoldMinePropertyData.GetPropertyByKeyName(level);
    }

    public AutoGenerate.Data.GoldMineSizeProperty GetSizePropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.GoldMineSizePropertyData.GetPropertyByKeyName(level);
    }

    /// <summary>
    /// Scale, shadow and position values all come from the size table row for the current level.
    /// </summary>
    public override float ScaleX
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ScaleX; }
    }

    public override float ScaleY
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ScaleY; }
    }

    public override float ShadowScaleX
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowScaleX; }
    }

    public override float ShadowScaleY
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowScaleY; }
    }

    public override float ShadowPosX
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowPosX; }
    }

    public override float ShadowPosY
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowPosY; }
    }

    public override float ShadowPosZ
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowPosZ; }
    }

    public override float PosX
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).PosX; }
    }

    public override float PosY
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).PosY; }
    }

    public override float PosZ
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).PosZ; }
    }

    public int Resource//目前的储金量
    {
        get
        {
            // Truncates toward zero, e.g. 99.7 stored reads as 99.
            return (int)_accumulationGold;
        }
    }

    protected override void ShowCollect()
    {
        base.ShowCollect();
        _btnCollect.background.spriteName = "Gold";
    }

    protected override bool CanShowCollect()
    {
        // The collect button appears only above 5% of capacity, e.g. more than 50 when the cap is
        // 1000.
        return _accumulationGold > _maximumCapacity * 0.05f;
    }

    protected override bool CanCollectAll()
    {
        // True only when the role's free gold storage is larger than the stored amount, so all of
        // it would fit.
        return _role.ResourceManager.FreeGoldStorage() - _accumulationGold > 0;
    }


    protected override bool IsFull()
    {
        return _accumulationGold >= _maximumCapacity;
    }

    public override void CollectResource()
    {
        // AddGold's return value becomes the mine's remaining gold, so gold ends up as the amount
        // moved: with 500 stored and 120 returned, 120 stays here and 380 counts as collected.
        float gold = _accumulationGold;
        _accumulationGold = _role.ResourceManager.AddGold(_accumulationGold);
        gold -= _accumulationGold;

        // Rounded before gold is rescaled for the effect below; this count feeds the floating text
        // and the quest message.
        int num = Convert.ToInt32(gold);

        if (gold > 0)
        {
            // Effect strength is 4 per 100 collected, clamped to 4..100: 380 gives 15.2, 50 gives
            // 2, which is raised to 4, and 5000 gives 200, which is cut to 100.
            gold = gold / 100 * 4;
            if (gold < 4)
            {
                gold = 4;
            }
            else if (gold > 100)
            {
                gold = 100;
            }
            PlayFx(BuildingFxState.Collect_gold, gold);
            AudioManager.Instance.PlayClip("sfx_collect_gold", AudioManager.AudioType.sfx, false, false);
            LeTextAnimatorManager.ThrowEffect("ui/TextEffect/TextEffectResCollection", num.ToString(), _topHintManager.TopPosition, collectionColor);

            MsgCenter.GUICenter.SendMsg(new MsgQuest(MsgQuestDefine.CollectGold, num));
        }

        // Runs whether or not any gold moved; the flag is cleared before the alert is sent, so it
        // fires once each time NeedPopup is set.
        if (Level.SettingData.NeedPopup)
        {
            Level.SettingData.NeedPopup = false;
            NativeBridges.SendRateAlert(RateStage.EnoughResource, Level.SettingData.OnNeverShowPopupRateCallBack);
        }
    }

    /// <summary>
    /// Adds gold and clamps the total to capacity.
    /// </summary>
    public void AddGold(int gold) {
        _accumulationGold += gold;

        if (_accumulationGold > _maximumCapacity)
        {
            _accumulationGold = _maximumCapacity;
        }
    }

    public float Gold
    {
        get { return _accumulationGold; }
    }

    public override void InitLoot(int baseDiffLv)
    {
        // The loot ceiling is derived from the stored gold and baseDiffLv; the available pool
        // starts full and the damage accumulator restarts at zero before the base setup runs.
        _avaiableLootGoldCeiling = GameFuncTools.GetLootResource((AutoGenerate.Type.BuildingType)BuildingType, (int)_accumulationGold, baseDiffLv);
        _avaiableLootGold = _avaiableLootGoldCeiling;
        _accumulateDamage = 0;
        DebugLog.LogWarning(BuildingName + ", gold " + (int)_accumulationGold + ", diff base " + (BuildingLevel - baseDiffLv) + ", LootGoldCeiling " + _avaiableLootGoldCeiling);
        base.InitLoot(baseDiffLv);
    }

    public override float TakeDamage(float damage, Unit source)
    {
        damage = base.TakeDamage(damage, source);
        // Loot is taken only in PvP, only when the hit did damage, and only while both the ceiling
        // and the pool are positive.
        if (damage > 0 && _avaiableLootGoldCeiling > 0 && _avaiableLootGold > 0 && LevelStageConfig.Pvp)
        {
            int maxHp = HpMax;
            // Hits smaller than 1% of max HP loot nothing unless the building is destroyed; e.g.
            // 25 accumulated at 1000 max HP gives 0.025, and with a 400 ceiling that yields
            // (int)10.
            float percent = _accumulateDamage / maxHp;
            if (percent >= 0.01f || Hp <= 0)
            {
                float loot = (int)(percent * _avaiableLootGoldCeiling);
                if (Hp <= 0)
                {
                    // On destruction the whole remaining pool is taken, rounded up.
                    loot = Mathf.CeilToInt(_avaiableLootGold);
                }

                // Loot never exceeds what is left in the pool.
                if (loot > _avaiableLootGold)
                {
                    loot = (int)_avaiableLootGold;
                }

                _accumulationGold -= loot;
                _avaiableLootGold -= loot;

                _role.ResourceManager.AddLootGold(loot);

                if (loot > 0)
                {
                    PlayLootEffect(LootEffect.gold);
                }

                // Only the damage worth the looted amount is removed: 10 of a 400 ceiling at 1000
                // max HP removes 25, so any remainder counts toward the next hit.
                _accumulateDamage -= (loot / _avaiableLootGoldCeiling * maxHp);
            }
        }
        return damage;
    }

    public float ResourcePerSec
    {
        get
        {
            return _resourcePerSec;
        }
    }

    /// <summary>
    /// Writes the stored gold and the last check time, and only when the record is a
    /// RecordResourceProducing.
    /// </summary>
    public override void WriteFuncRecord(RecordBase record)
    {
        base.WriteFuncRecord(record);

        Record.RecordResourceProducing resProdRecord = record as Record.RecordResourceProducing;
        if (resProdRecord == null) return;

        resProdRecord.Gold = _accumulationGold;
        resProdRecord.LastCheckedTime = _lastCheckTime;
    }

    public override void ReadFuncRecord(RecordBase record)
    {
        base.ReadFuncRecord(record);

        Record.RecordResourceProducing resProdRecord = record as Record.RecordResourceProducing;
        if (resProdRecord == null) return;

        _accumulationGold = resProdRecord.Gold;
        _lastCheckTime = resProdRecord.LastCheckedTime;
        // Credits the time between the saved check and now.
        CheckTime();
    }

    protected override void UpgradeLevel(int nextLevel)
    {
        base.UpgradeLevel(nextLevel);
        // Registers the mine with the role's ResourceManager each time the level changes.
        _role.ResourceManager.AddGoldSource(this);
        AutoGenerate.Data.GoldMineProperty data = GetPropertyData(BuildingLevel);
        // The hourly rate becomes a per-second rate, e.g. 3600 per hour gives 1 per second; the
        // value is stored and then divided, both through the byte-backed property.
        _resourcePerSec = data.ResourcePerHour;
        _resourcePerSec /= 3600;
        _maximumCapacity = data.GoldCapacity;

        MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onChangeResourceInfo));
    }   


    protected override void SubUpdate()
    {
        base.SubUpdate();
        CheckTime();
    }

    void CheckTime()
    {
        long curTime = TimerManager.GetSecondFromTodayDateTime();

        // No gold accrues while upgrading, and a clock at or before the last mark adds nothing; in
        // both cases the mark is left unchanged.
        if (IsUpgrading() || curTime <= _lastCheckTime)
        {
            return;
        }

        long diffTime = curTime - _lastCheckTime;

        _lastCheckTime = curTime;

        if (diffTime > 0)
        {
            // E.g. 0.5 per second over 120 seconds adds 60, and the total is then kept within
            // 0..capacity.
            _accumulationGold += _resourcePerSec * diffTime;
            _accumulationGold = Mathf.Clamp(_accumulationGold, 0, _maximumCapacity);
        }
    }

    protected override void OnPauseProcess(long endTime)
    {
        base.OnPauseProcess(endTime);
        // Moves the mark to endTime, so the next CheckTime does not credit the span before it.
        _lastCheckTime = endTime;
    }

    protected override void OnDebugCheat(MsgBase msg)
    {
        MsgDebug msgDebug = msg as MsgDebug;
        if (msgDebug != null)
        {
            switch (msgDebug.msgType)
            {
                case MsgDebugDefine.AddRes:
                    {
                        // Adds 1000 unless a third argument is given; an argument that does not
                        // parse makes TryParse set gold to 0. Unlike AddGold, no capacity clamp is
                        // applied here.
                        int gold = 1000;
                        string strRes = msgDebug.args.Length < 3 ? string.Empty : msgDebug.args[2].Trim();
                        if (!strRes.Equals(string.Empty))
                        {
                            int.TryParse(strRes, out gold);
                        }
                        _accumulationGold += gold;
                        break;
                    }
            }
        }
    }
}
