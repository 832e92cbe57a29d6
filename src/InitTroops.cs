using System;
using System.Collections.Generic;
using AutoGenerate.Type;

/// <summary>
/// Gives the player the troops and the hero of the tutorial battle: one entry per troop type with
/// its level and count, and the hero at its level with full health and its skill charges.
/// </summary>
public class InitTroops : ActionBase
{
    private string[] _troopsType = new string[0];
    private int[] _troopsLV = new int[0];
    private int[] _troopsNumber = new int[0];
    private HeroName _heroType;
    private int _heroLV;
    private int[] _heroSkillsNumber = new int[0];

    public string[] SetTroopsType
    {
        set { _troopsType = value ?? new string[0]; }
    }

    public int[] SetTroopsLV
    {
        set { _troopsLV = value ?? new int[0]; }
    }

    public int[] SetTroopsNumber
    {
        set { _troopsNumber = value ?? new int[0]; }
    }

    public HeroName SetHeroType
    {
        set { _heroType = value; }
    }

    public int SetHeroLV
    {
        set { _heroLV = value; }
    }

    public int[] SetHeroSkillsNumber
    {
        set { _heroSkillsNumber = value ?? new int[0]; }
    }

    /// <summary>
    /// The three troop lists are paired by index; a type without a level or count gets level 1 and
    /// none.
    /// </summary>
    public override void Run()
    {
        List<DropedTroopInfo> troopInfos = new List<DropedTroopInfo>();
        for (int i = 0; i < _troopsType.Length; i++)
        {
            TroopName troopName = (TroopName)Enum.Parse(typeof(TroopName), _troopsType[i], true);
            int level = i < _troopsLV.Length ? _troopsLV[i] : 1;
            int number = i < _troopsNumber.Length ? _troopsNumber[i] : 0;
            troopInfos.Add(new DropedTroopInfo((byte)troopName, (short)number, (byte)level));
        }

        HeroInfo heroInfo = null;
        if (_heroType != 0)
        {
            heroInfo = new HeroInfo();
            heroInfo.HeroName = (int)_heroType;
            heroInfo.Level = _heroLV;
            heroInfo.HP = GetHeroLife(_heroType, _heroLV);
            heroInfo.HpWithoutBuff = heroInfo.HP;
            heroInfo.SkillCount0 = _heroSkillsNumber.Length > 0 ? _heroSkillsNumber[0] : 0;
            heroInfo.SkillCount1 = _heroSkillsNumber.Length > 1 ? _heroSkillsNumber[1] : 0;
        }

        Level.Instance.PlayerRole.InitTroops(heroInfo, troopInfos);
        SetRunFinish = true;
    }

    private static int GetHeroLife(HeroName heroName, int level)
    {
        var manager = CharacterDefineData.Instance.Manager;
        switch (heroName)
        {
            case HeroName.Swordman:
                return manager.HeroSwordmanPropertyData.GetPropertyByKeyName(level).Life;
            case HeroName.Priest:
                return manager.HeroPriestPropertyData.GetPropertyByKeyName(level).Life;
            case HeroName.Mage:
                return manager.HeroMagePropertyData.GetPropertyByKeyName(level).Life;
            case HeroName.Ninja:
                return manager.HeroNinjaPropertyData.GetPropertyByKeyName(level).Life;
        }
        return 0;
    }
}
