/*
 * Models a mana-producing building. It builds up mana over time at a per-second rate from the
 * mana-source table, up to a capacity, and lets the player collect it into the role's storage.
 * SubUpdate and ReadFuncRecord both call CheckTime, which credits the seconds since the last
 * check. UpgradeLevel refreshes the rate and capacity and registers the building with the resource
 * manager. CollectResource moves as much mana as storage accepts and plays feedback, while in PvP,
 * InitLoot and TakeDamage let accumulated damage drain the held mana as loot.
 */
using UnityEngine;

using AutoGenerate.Data;
using Record;

/// <summary>
/// 法力源建筑
/// </summary>
class BuildingManaSource : BuildingResourceBase
{   
    /// <summary>
    /// The rate and the held mana live only in these buffers, and the properties below decode or
    /// re-encode them on each access.
    /// </summary>
    private byte[] _resourcePerSecByte;
    private byte[] _accumulationManaBytes;

    private float _resourcePerSec
    {
        get
        {
            // A null buffer is first filled from BufferBite.Bite(0L) and kept, so DebiteFloat
            // always has a buffer to read.
            if (this._resourcePerSecByte == null)
            {
                this._resourcePerSecByte = BufferBite.Bite(0L);
            }
            return BufferBite.DebiteFloat(this._resourcePerSecByte);
        }
        set
        {
            this._resourcePerSecByte = BufferBite.Bite(value);
        }
    }
    protected float _accumulationMana
    {
        get
        {
            if (this._accumulationManaBytes == null)
            {
                this._accumulationManaBytes = BufferBite.Bite(0L);
            }
            return BufferBite.DebiteFloat(this._accumulationManaBytes);
        }
        set
        {
            this._accumulationManaBytes = BufferBite.Bite(value);
        }
    }
    /// <summary>
    /// _maximumCapacity is set in UpgradeLevel. _lastCheckTime is the TimerManager seconds value at
    /// the last credited check, and it is saved and loaded with the record.
    /// </summary>
    private int _maximumCapacity;
    private long _lastCheckTime;
    public BuildingManaSource(Role role, TileMap tilemap, Vector3 pos, int buildingType, int buildSize, int blockSize)
        : base(role, tilemap, pos, buildingType, buildSize, blockSize)
    {
        // Writing 0 creates the buffer during construction rather than on the first read.
        _accumulationMana = 0;
    }

    /// <summary>
    /// Colour of the floating text that shows the collected amount.
    /// </summary>
    private static readonly Color collectionColor = new Color(0.0f, 222.0f / 255.0f, 1.0f);

    /// <summary>
    /// 升级建筑需要的大本等级
    /// </summary>
    public override int UpgradeRequireMainLevel
    {
        get
        {
            // The requirement comes from the next level's row; for example, level 1 reads
            // MainBuildingLv from row 2.
            return CharacterDefineData.Instance.Manager.ManaSourcePropertyData.GetPropertyByKeyName(BuildingLevel + 1).MainBuildingLv;
        }
    }
    /// <summary>
    /// 所有升级的最高等级
    /// </summary>
    public override int LevelMax
    {
        get
        {
            return CharacterDefineData.Instance.Manager.ManaSourcePropertyData.ManaSourcePropertyList.Count;
        }
    }
    protected override int GetHpMax
    {
        get
        {
            return CharacterDefineData.Instance.Manager.ManaSourcePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).Hitpoints;
        }
    }
    /// <summary>
    /// 升级需要的金币
    /// </summary>
    public override int UpgradingCostGold
    {
        get
        {
            return CharacterDefineData.Instance.Manager.ManaSourcePropertyData.GetPropertyByKeyName(BuildingLevel + 1).UpgradingCostGold;
        }
    }
    /// <summary>
    /// 升级需要的法力
    /// </summary>
    public override int UpgradingCostMana
    {
        get
        {

            // Upgrading never costs mana.
            return 0;
        }

    }

    /// <summary>
    /// 升级需要的时间
    /// </summary>
    public override int UpgradingTime
    {
        get
        {
            return CharacterDefineData.Instance.Manager.ManaSourcePropertyData.GetPropertyByKeyName(BuildingLevel + 1).UpgradingTime;
        }
    }


    public ManaSourceProperty GetPropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.ManaSourcePropertyData.GetPropertyByKeyName(level);
    }

    public override int EXP
    {
        get
        {
            return CharacterDefineData.Instance.Manager.ManaSourcePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).Exp;
        }
    }
    /// <summary>
    /// Layout comes from a separate size table. Each scale, shadow and position override below
    /// reads one field of the row for BuildingLevelNoneZero.
    /// </summary>
    public ManaSourceSizeProperty GetSizePropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.ManaSourceSizePropertyData.GetPropertyByKeyName(level);
    }


    public override float ScaleX
    {
        get
        {
            return GetSizePropertyData(BuildingLevelNoneZero).ScaleX;
        }
    }


    public override float ScaleY
    {
        get
        {
            return GetSizePropertyData(BuildingLevelNoneZero).ScaleY;
        }
    }


    public override float ShadowScaleX
    {
        get
        {
            return GetSizePropertyData(BuildingLevelNoneZero).ShadowScaleX;
        }
    }


    public override float ShadowScaleY
    {
        get
        {
            return GetSizePropertyData(BuildingLevelNoneZero).ShadowScaleY;
        }
    }

    public override float ShadowPosX
    {
        get
        {
            return GetSizePropertyData(BuildingLevelNoneZero).ShadowPosX;
        }
    }


    public override float ShadowPosY
    {
        get
        {
            return GetSizePropertyData(BuildingLevelNoneZero).ShadowPosY;
        }
    }


    public override float ShadowPosZ
    {
        get
        {
            return GetSizePropertyData(BuildingLevelNoneZero).ShadowPosZ;
        }
    }

    public override float PosX
    {
        get
        {
            return GetSizePropertyData(BuildingLevelNoneZero).PosX;
        }
    }


    public override float PosY
    {
        get
        {
            return GetSizePropertyData(BuildingLevelNoneZero).PosY;
        }
    }


    public override float PosZ
    {
        get
        {
            return GetSizePropertyData(BuildingLevelNoneZero).PosZ;
        }
    }

    public int Resource
    {
        get
        {
            // Truncates the held mana to whole units.
            return (int)this._accumulationMana;
        }
    }

    protected override void ShowCollect()
    {
        base.ShowCollect();
        _btnCollect.background.spriteName = "Energy";
    }

    protected override bool CanShowCollect()
    {
        // The collect button shows once held mana passes 5% of capacity, for example above 50 when
        // capacity is 1000.
        return this._accumulationMana > _maximumCapacity * 0.05f;
    }

    protected override bool CanCollectAll()
    {
        // True only when the role's free mana storage is strictly larger than the held amount.
        return (_role.ResourceManager.FreeManaStorage() - this._accumulationMana) > 0;
    }

    protected override bool IsFull()
    {
        // Full at or above capacity; CheckTime clamps the held amount to capacity, so accumulation
        // stops there.
        return this._accumulationMana >= _maximumCapacity;
    }

    /// <summary>
    /// The value returned by ResourceManager.AddMana becomes the new held amount, and resource ends
    /// as held-before minus held-after. Example: with 800 held, a return of 300 leaves 300 here and
    /// counts 500 as collected.
    /// </summary>
    public override void CollectResource()
    {
        float resource = this._accumulationMana;
        this._accumulationMana = this._role.ResourceManager.AddMana(this._accumulationMana);
        resource -= this._accumulationMana;
        // Convert.ToInt32 rounds to the nearest whole number (halves to even); the result is used
        // for the floating text and the quest count.
        int collect = System.Convert.ToInt32(resource);
        if (resource > 0)
        {
            // Effect strength is 4 per 100 collected, clamped to 4 through 100. So 500 gives 20,
            // 50 gives 2 (raised to 4), and 3000 gives 120 (cut to 100).
            resource = resource / 100.0f * 4;
            if (resource < 4)
            {
                resource = 4;
            }
            if(resource > 100)
            {
                resource = 100;
            }
            this.PlayFx(BuildingFxState.Collect_energy, resource);
            AudioManager.Instance.PlayClip("sfx_collect_energy", AudioManager.AudioType.sfx, false, false);
            LeTextAnimatorManager.ThrowEffect("ui/TextEffect/TextEffectResCollection", collect.ToString(), this._topHintManager.TopPosition, collectionColor);

			MsgCenter.GUICenter.SendMsg (new MsgQuest (MsgQuestDefine.CollectMana, collect));
        }

        // These lines run on every call, even when nothing was collected. The rate popup is sent
        // at most once per NeedPopup flag, because the flag is cleared before sending.
        EventState.Instance.SetSeleteBuildingManaMineGet = true;
        if (Level.SettingData.NeedPopup)
        {
            Level.SettingData.NeedPopup = false;
            NativeBridges.SendRateAlert(0, Level.SettingData.OnNeverShowPopupRateCallBack);
        }
    }

    public float Mana
    {
        get
        {
            return this._accumulationMana;
        }
    }

    /// <summary>
    /// Held mana is written to Energy truncated to int, together with the last check time; other
    /// record types get only the base fields.
    /// </summary>
    public override void WriteFuncRecord(RecordBase record)
    {
        base.WriteFuncRecord(record);
        RecordResourceProducing funcRecord = record as RecordResourceProducing;
        if (funcRecord == null)
        {
            return;
        }
        funcRecord.Energy = (int)this._accumulationMana;
        funcRecord.LastCheckedTime = this._lastCheckTime;
    }

    public override void ReadFuncRecord(RecordBase record)
    {
        base.ReadFuncRecord(record);
        RecordResourceProducing funcRecord = record as RecordResourceProducing;
        if (funcRecord == null)
        {
            return;
        }
        this._accumulationMana = funcRecord.Energy;
        this._lastCheckTime = funcRecord.LastCheckedTime;

        // Credits production for the seconds between the saved check time and now, clamped to
        // whatever capacity is known at that moment.
        CheckTime();
    }

    public override void InitLoot(int baseDiffLv)
    {
        // Only mana can be looted here. The ceiling comes from the truncated held amount and
        // baseDiffLv, and the available amount and accumulated damage are reset before the base
        // call.
        _avaiableLootManaCeiling = GameFuncTools.GetLootResource((AutoGenerate.Type.BuildingType)(this.BuildingType), (int)_accumulationMana, baseDiffLv);

        _avaiableLootMana = _avaiableLootManaCeiling;
        _accumulateDamage = 0;
        DebugLog.LogWarning(this.BuildingName + ", mana " + (int)_accumulationMana + ", diff base " + baseDiffLv + ", LootManaCeiling " + this._avaiableLootManaCeiling);

        base.InitLoot(baseDiffLv);
    }

    public float ResourcePerSec
    {
        get
        {
            return this._resourcePerSec;
        }
    }

    /// <summary>
    /// Uses the same payout rule as the main building, but for mana only. Example: with a ceiling
    /// of 400, max HP 800 and 16 accumulated, percent is 0.02 and loots 8. Then 8 / 400 * 800 = 16
    /// comes off the damage. The guard skips everything once nothing is left to loot.
    /// </summary>
    public override float TakeDamage(float damage, Unit source)
    {
        damage = base.TakeDamage(damage, source);
        if (damage > 0 && _avaiableLootManaCeiling > 0 && _avaiableLootMana > 0 && LevelStageConfig.Pvp)
        {

            int hp_max = this.HpMax;
            float percent = _accumulateDamage / hp_max;
            if (percent >= 0.01f || Hp <= 0)
            {

                float mana = (int)(percent * _avaiableLootManaCeiling);
                if (Hp <= 0)
                {
                    // At zero HP, the remaining amount is taken, rounded up, and then capped at
                    // the truncated available amount.
                    mana = Mathf.CeilToInt(_avaiableLootMana);
                }
                if (mana > _avaiableLootMana)
                    mana = (int)_avaiableLootMana;
                _accumulationMana -= mana;
                _avaiableLootMana -= mana;
                _role.ResourceManager.AddLootMana(mana);

                if (mana > 0)
                {
                    PlayLootEffect(LootEffect.mana);
                }
                 _accumulateDamage -= mana / _avaiableLootManaCeiling * hp_max;


            }
        }
        return damage;
    }

    protected override void UpgradeLevel(int nextLevel)
    {
        base.UpgradeLevel(nextLevel);

        // Registers with the resource manager after the base level change, then reloads the rate
        // and capacity for the new level.
        _role.ResourceManager.AddManaSource(this);
		
        // refresh resource per second
        ManaSourceProperty prop = GetPropertyData(BuildingLevel);
        // The table gives mana per hour, and dividing by 3600 gives the per-second rate; for
        // example, 1800 per hour is 0.5 per second.
        this._resourcePerSec = prop.ResourcePerHour;
        this._resourcePerSec /= 3600f;
        this._maximumCapacity = prop.ManaCapacity;

        // refresh HUD
        MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onChangeResourceInfo));
    }

    protected override void SubUpdate()
    {
        base.SubUpdate();

        CheckTime();
    }

    /// <summary>
    /// Credits production since _lastCheckTime. If the current seconds value is at or below the
    /// last check, or the building is upgrading, the method returns without moving _lastCheckTime,
    /// so nothing is credited for that call.
    /// </summary>
    private void CheckTime()
    {
        long today = TimerManager.GetSecondFromTodayDateTime();
        if (IsUpgrading() || today <= this._lastCheckTime)
        {
            return;
        }
        long overtime = today - this._lastCheckTime;
        this._lastCheckTime = today;

        // 累积资源
        if (overtime > 0)
        {
            // Example: 0.5 per second over 120 seconds adds 60, and the sum is then clamped to 0
            // through capacity.
            this._accumulationMana += this._resourcePerSec * overtime;
            this._accumulationMana = Mathf.Clamp(this._accumulationMana, 0, this._maximumCapacity);
        }
    }

    protected override void OnPauseProcess(long endTime)
    {
        base.OnPauseProcess(endTime);

        // Moves the check time to endTime, so CheckTime never credits the seconds before it.
        this._lastCheckTime = endTime;
    }

    protected override void OnDebugCheat(MsgBase msg)
    {
        MsgDebug msgdebug = msg as MsgDebug;
        if (msgdebug != null)
        {
            switch (msgdebug.msgType)
            {
                case MsgDebugDefine.AddRes:  // 增加矿物

                    int add = 1000;
                    // The optional amount is the third argument; without it, 1000 is added.
                    // int.TryParse sets add to 0 when the text is not a number, and the sum is not
                    // clamped to capacity.
                    string parameter = msgdebug.args.Length < 3 ? string.Empty : msgdebug.args[2].Trim();
                    if (!parameter.Equals(string.Empty))
                    {
                        int.TryParse(parameter, out add);
                    }
                    this._accumulationMana += add;
                    break;

                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Unlike the cheat path, this caps the held amount at capacity.
    /// </summary>
    public void AddMana(int mana)
    {
        this._accumulationMana += mana;
        if(_accumulationMana > this._maximumCapacity)
        {
            _accumulationMana = _maximumCapacity;
        }
    }
}
