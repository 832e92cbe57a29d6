/*
 * Converts a hero's saved state between a Record.RecordHeroInfo, a live HeroBase and a raw
 * MemoryStream, with HeroInfo as the holder in between, and checks whether a piece of equipment
 * may be worn. Data comes in through fill(HeroBase), fill(record) or fill(stream). It goes out
 * through toRecord, writeToRecord or copyToStream, and goes back onto a live hero through
 * copyTo(HeroBase). HeroFactory creates the live hero for a hero-type number and allows only one
 * hero of each type in the update manager's list.
 */
using System;
using UnityEngine;
using System.Collections;
using AutoGenerate;

class HeroInfo
{
    public int HP;
    public int Life;
    public int Level;
    public int HeroTitle;
    public int Dps;
    public float DamagePerAttack;
    public float AttackPerSecond;
    public int CurrentExp;
    public int Speed;
    public float HpWithoutBuff;
    public int HeroName;
    public long StartCureTime;
    public long SkillCollDownTimer0;
    public long SkillCollDownTimer1;
    public int SkillCount0;
    public int SkillCount1;
    /// <summary>
    /// Stays -1 until a fill(record), fill(HeroBase) or copyTo sets it; fill(stream) leaves it
    /// untouched.
    /// </summary>
    public int EquipmentIndex = -1;

    public HeroInfo()
    { }
    public HeroInfo(Record.RecordHeroInfo rcd)
    {
        fill(rcd);
    }

    /// <summary>
    /// The record's Life slot is read into HP, not into Life, so Life keeps its previous value
    /// (zero on a new instance). writeToRecord stores HP back into that same slot, so a record
    /// round trip preserves HP.
    /// </summary>
    public void fill(Record.RecordHeroInfo rcd)
    {
        HP = rcd.Life;
        HeroTitle = rcd.HeroTitle;
        Dps = rcd.Dps;
        DamagePerAttack = rcd.DamagePerAttack;
        AttackPerSecond = rcd.AttackPerSecond;
        CurrentExp = rcd.CurrentExp;
        Speed = rcd.Speed;
        HpWithoutBuff = rcd.HpWithoutBuff;
        HeroName = rcd.HeroName;
        Level = rcd.Level;
        StartCureTime = rcd.StartCureTime;
        SkillCollDownTimer0 = rcd.SkillCollDownTimer0;
        SkillCollDownTimer1 = rcd.SkillCollDownTimer1;
        SkillCount0 = rcd.SkillCount0;
        SkillCount1 = rcd.SkillCount1;
        EquipmentIndex = rcd.EquipmentIndex;
    }

    /// <summary>
    /// Unlike fill(record), this sets both Life and HP from the live hero. Skill timers and counts
    /// are read per slot, 0 and 1.
    /// </summary>
    public void fill(HeroBase hero)
    {
        Life = hero.Life;
        HeroTitle = hero.HeroTitle;
        Dps = hero.Dps;
        DamagePerAttack = hero.DamagePerAttack;
        AttackPerSecond = hero.AttackPerSecond;
        CurrentExp = hero.CurrentExp;
        Speed = hero.Speed;
        HP = hero.HP;
        HpWithoutBuff = hero.HpWithoutBuff;
        HeroName = (int)hero.HeroName;
        Level = hero.HeroLevel;
        StartCureTime = hero.StartCureTime;
        SkillCollDownTimer0 = hero.GetSkillCollDownStartTimer(0);
        SkillCollDownTimer1 = hero.GetSkillCollDownStartTimer(1);
        SkillCount0 = hero.GetSkillAvailableCount(0);
        SkillCount1 = hero.GetSkillAvailableCount(1);
        EquipmentIndex = hero.EquipmentPackage.EquipmentIndex;
    }

    public Record.RecordHeroInfo toRecord()
    {
        Record.RecordHeroInfo ret = new Record.RecordHeroInfo();
        writeToRecord(ret);
        return ret;
    }
    /// <summary>
    /// Mirrors fill(record): HP goes into rcd.Life and the Life field is not written, so reading
    /// the record back restores HP but not Life.
    /// </summary>
    public void writeToRecord(Record.RecordHeroInfo rcd)
    {
        rcd.Life = HP;
        rcd.HeroTitle = HeroTitle;
        rcd.Dps = Dps;
        rcd.DamagePerAttack = DamagePerAttack;
        rcd.AttackPerSecond = AttackPerSecond;
        rcd.CurrentExp = CurrentExp;
        rcd.Speed = Speed;
        rcd.HpWithoutBuff = HpWithoutBuff;
        rcd.HeroName = HeroName;
        rcd.Level = Level;
        rcd.StartCureTime = StartCureTime;
        rcd.SkillCollDownTimer0 = SkillCollDownTimer0;
        rcd.SkillCollDownTimer1 = SkillCollDownTimer1;
        rcd.SkillCount0 = SkillCount0;
        rcd.SkillCount1 = SkillCount1;
        rcd.EquipmentIndex = EquipmentIndex;
    }

    /// <summary>
    /// Checks run in order. Basic equipment is always refused, then any item whose RquiredLevel
    /// exceeds Level, then each class-only type is allowed just for its matching hero; every other
    /// type passes. For example, a level 3 hero gets false for an item needing level 5, even when
    /// the type matches.
    /// </summary>
    public bool CanSetEquipment(EquipmentInfo info)
    {
        if (info.EquipType == (int)AutoGenerate.Type.EquipType.basic)
        {
            return false;
        }
        if (Level < info.RquiredLevel)
        {
            return false;
        }
        if (info.EquipType == (int)AutoGenerate.Type.EquipType.SwordmanOnlyType)
        {
            return HeroName == (int)AutoGenerate.Type.HeroName.Swordman;
        }
        if (info.EquipType == (int)AutoGenerate.Type.EquipType.NinjaOnlyType)
        {
            return HeroName == (int)AutoGenerate.Type.HeroName.Ninja;
        }
        if (info.EquipType == (int)AutoGenerate.Type.EquipType.MageOnlyType)
        {
            return HeroName == (int)AutoGenerate.Type.HeroName.Mage;
        }
        if (info.EquipType == (int)AutoGenerate.Type.EquipType.PriestOnlyType)
        {
            return HeroName == (int)AutoGenerate.Type.HeroName.Priest;
        }
        return true;
    }

    /// <summary>
    /// Reads a fixed sequence of four ints, three longs and two ints, which must match
    /// copyToStream's write order exactly. Fields not in the stream, such as Dps or EquipmentIndex,
    /// keep their current values.
    /// </summary>
    public void fill(System.IO.MemoryStream stream)
    {
        HeroName = RecordHelper.ReadInt(stream);
        HP = RecordHelper.ReadInt(stream);
        Level = RecordHelper.ReadInt(stream);
        CurrentExp = RecordHelper.ReadInt(stream);
        StartCureTime = RecordHelper.ReadLong(stream);
        SkillCollDownTimer0 = RecordHelper.ReadLong(stream);
        SkillCollDownTimer1 = RecordHelper.ReadLong(stream);
        SkillCount0 = RecordHelper.ReadInt(stream);
        SkillCount1 = RecordHelper.ReadInt(stream);
    }
    /// <summary>
    /// Copies only level, health, experience, cure, skill and equipment state; the target's name
    /// and combat stats stay as they were.
    /// </summary>
    public void copyTo(HeroInfo _heroInfo)
    {
        _heroInfo.HP = HP;
        _heroInfo.HpWithoutBuff = HpWithoutBuff;
        _heroInfo.Level = Level;
        _heroInfo.CurrentExp = CurrentExp;
        _heroInfo.StartCureTime = StartCureTime;
        _heroInfo.SkillCollDownTimer0 = SkillCollDownTimer0;
        _heroInfo.SkillCollDownTimer1 = SkillCollDownTimer1;
        _heroInfo.EquipmentIndex = EquipmentIndex;
        _heroInfo.SkillCount0 = SkillCount0;
        _heroInfo.SkillCount1 = SkillCount1;
    }
    public void copyToStream(System.IO.MemoryStream stream)
    {
        RecordHelper.WriteInt(stream, HeroName);
        RecordHelper.WriteInt(stream, HP);
        RecordHelper.WriteInt(stream, Level);
        RecordHelper.WriteInt(stream, CurrentExp);
        RecordHelper.WriteLong(stream, StartCureTime);
        RecordHelper.WriteLong(stream, SkillCollDownTimer0);
        RecordHelper.WriteLong(stream, SkillCollDownTimer1);
        RecordHelper.WriteInt(stream, SkillCount0);
        RecordHelper.WriteInt(stream, SkillCount1);
    }
    /// <summary>
    /// Does nothing for a null hero. HP is assigned after SetHpFixed and the equipment reset, so
    /// the saved HP is the last value written, whatever those calls do to it.
    /// </summary>
    public void copyTo(HeroBase hero)
    {
        if (hero == null)
            return;
        hero.HeroLevel = Level;
        hero.CurrentExp = CurrentExp;
        hero.StartCureTime = StartCureTime;
        hero.SetHpFixed(HpWithoutBuff);
        hero.SetSkillAvalableCount(0, SkillCount0);
        hero.SetSkillAvalableCount(1, SkillCount1);
        hero.skillCollDownStartTimer[0] = SkillCollDownTimer0;
        hero.skillCollDownStartTimer[1] = SkillCollDownTimer1;
        hero.EquipmentPackage.SetInitEquipmentState();
        hero.EquipmentPackage.EquipmentIndex = EquipmentIndex;
        hero.HP = HP;
    }
}

class HeroFactory
{
    public HeroFactory()
    {

    }

    /// <summary>
    /// Scans the current hero list and returns null with a warning if a hero of the same type
    /// already exists; an unknown type throws ArgumentOutOfRangeException. Init(type) runs only
    /// after the concrete hero is constructed.
    /// </summary>
    public static HeroBase CreateHero(Role role, int type, Vector3 pos)
    {
        // check if there is a hero of the same type
        ArrayList heroList = HeroUpdateManager.getHeroList();
        foreach (var heroInList in heroList)
        {
            if (type == (int)((HeroBase)heroInList).HeroName)
            {
                DebugLog.LogWarning("CreateHero " + type + " failed, due to there is already a same type hero");
                return null;
            }
        }

        HeroBase hero = null;
        switch ((AutoGenerate.Type.HeroName)type)
        {
            case AutoGenerate.Type.HeroName.Swordman:
                hero = new HeroSwordman(role, pos);
                break;
            case AutoGenerate.Type.HeroName.Ninja:
                hero = new HeroNinjia(role, pos);
                break;
            case AutoGenerate.Type.HeroName.Mage:
                hero = new HeroMage(role, pos);
                break;
            case AutoGenerate.Type.HeroName.Priest:
                hero = new HeroPriest(role, pos);
                break;
            default:
                throw new ArgumentOutOfRangeException("type");
        }
        hero.Init(type);

        return hero;
    }
}
