/*
 * Plain data holders for battle results. BattleReport gathers one battle's outcome: victory, loot,
 * fame, hero experience and bonuses, dropped troops and hero, and damaged buildings.
 * BattleReportLog pairs one report with the attacker's identity, attack time, and read, replay and
 * revenge flags. The only logic is DropedTroopInfo's constructor.
 */
using System.Collections.Generic;


using Message;

internal class BattleReport
{
    /// <summary>
    /// A new report starts unread until bRead is set.
    /// </summary>
    public bool bRead = false;
    public bool bVictory;
    public int damageExtent;
    public byte starNum;
    public int gold;
    public int energy;
    public short Fame_atk_win;
    public short Fame_def_win;
    public short Fame_atk_lose;
    public short Fame_def_lost;
    public int heroExp;
    public short heroGetExp;
    public EquipmentInfo equipmentInfo;
    /// <summary>
    /// Never initialised here, so it stays null until a list is assigned.
    /// </summary>
    public List<DropedTroopInfo> dropedTroopInfo;
    public DropedHeroInfo dropedHeroInfo;
    public bool isDropAllianceTroop;
    /// <summary>
    /// Also null until assigned, like dropedTroopInfo.
    /// </summary>
    public List<DamagedBuildingMacro> damagedBuildingList;
    public float HeroExpBonus;
    public float LootGoldBonus;
    public float LootEnergyBonus;
};

public class DropedTroopInfo
{
    /// <summary>
    /// Copies the three arguments into the fields of the same names.
    /// </summary>
    public DropedTroopInfo(byte type, short number, byte lv)
    {
        this.type = type;
        this.number = number;
        this.lv = lv;
    }

    public byte type;
    public short number;
    public byte lv;
};

class DropedHeroInfo
{
    public int type;
    public int lv;
    public int exp;
    public int life;
    /// <summary>
    /// Timers and counts start at zero for a new instance.
    /// </summary>
    public long SkillCollDownTimer0 = 0;
    public long SkillCollDownTimer1 = 0;
    public int SkillCount0 = 0;
    public int SkillCount1 = 0;
};

internal class BattleReportLog
{
    public long attackerUid;
    public int attackerTitle;
    public short battleId;
    public string attackerName;
    public int attackerLevel;
    public long attackTime;
    public BattleReport report;
    /// <summary>
    /// Kept apart from report.bRead, so the two flags can differ.
    /// </summary>
    public bool bRead = false;
    public bool bHasReplay = false;
    public bool bCanRevenge;
    public EquipmentInfo equipmentInfo;
};
