/*
 * Holds a single hero's equipped items, at most one at a time, and keeps their summed hero
 * bonuses, pushing the HP totals to the hero on every add or remove. Assigning EquipmentIndex
 * looks the item up in the role's inventory, checks CanSetEquipment, and replaces whatever is
 * equipped. Update is throttled to run about every half second of fixed time. On each pass it
 * gives each soldier within an item's halo range that item's troop percentage buffs and removes
 * them from soldiers outside the range or when the hero is dead.
 */
using UnityEngine;
using System.Collections.Generic;
using Message;


/// <summary>
/// All about hero'sequipment
/// </summary>
class HeroEquipmentPackage
{
    private bool IsInitintEquipment = false;
    /// <summary>
    /// Minimum gap in seconds of Time.fixedTime between two halo passes in Update.
    /// </summary>
    private const float UpdateDiffer = 0.5f;

    /// <summary>
    /// Used for loading campaign in single mode 
    /// </summary>
    public void SetInitEquipmentState()
    {
        IsInitintEquipment = true;
    }

    private HeroBase sourceHero;

    /// <summary>
    /// Kept equal to InfoList.Count by the add and remove methods here.
    /// </summary>
    private int currentPackageSize = 0;

    private float lastUpdateTime = 0;

    private List<EquipmentInfo> InfoList = new List<EquipmentInfo>();

    /// <summary>
    /// With a limit of one, AddEquipment silently ignores a second item, so anything being replaced
    /// must be removed first.
    /// </summary>
    public readonly int MaxPackageSize = 1;

    public HeroEquipmentPackage(HeroBase hero)
    {
        sourceHero = hero;
    }

    /// <summary>
    /// A negative index means nothing is equipped, and assigning one clears the package.
    /// </summary>
    private int _equipmentIndex = -1;

    public static bool dbgShowRange = false;

    public int EquipmentIndex
    {
        get
        {
            return _equipmentIndex;
        }
        set
        {
            // Assigning the current index re-equips nothing but still clears the initialising
            // flag.
            if (value == _equipmentIndex)
            {
                IsInitintEquipment = false;
                return;
            }
            _equipmentIndex = value;


            if (_equipmentIndex < 0)
            {
                RemoveAllEquipment();
            }
            else
            {
                EquipmentInfo equipment = sourceHero.Role.InvetoryManager.GetEquipmentInfo(_equipmentIndex);
                // On this return and the failed check below, the new index has already been stored
                // while the previous equipment stays on and the flag stays set.
                if (equipment == null)
                {
                    return;
                }

                if (!sourceHero.CanSetEquipment(equipment))
                {
                    DebugLog.Assert(false, "warning , can't set "
                        + sourceHero.Role.InvetoryManager.GetEquipmentInfo(_equipmentIndex).EquipName + " to hero "
                        + sourceHero.HeroName+" with level "+sourceHero.HeroLevel);
                    return;
                }

                int beforeActive = sourceHero.GetBufferedSkillMaxvAilableCount(SkillData.ParentType.PASSIVE);
                int beforeOn = sourceHero.GetBufferedSkillMaxvAilableCount(SkillData.ParentType.ON);

                // Removal comes first because the package holds only one item.
                RemoveAllEquipment();
                AddEquipment(equipment);

                int afterActive = sourceHero.GetBufferedSkillMaxvAilableCount(SkillData.ParentType.PASSIVE);
                int afterOn = sourceHero.GetBufferedSkillMaxvAilableCount(SkillData.ParentType.ON);
            }

            IsInitintEquipment = false;
        }
    }

    /// <summary>
    /// Skips the inventory lookup and CanSetEquipment, but the size limit still applies.
    /// </summary>
    public void SetEquipmentForReplay(EquipmentInfo info)
    {
        AddEquipment(info);
    }

    /// <summary>
    /// Get the equipment info's list
    /// </summary>
    public List<EquipmentInfo> GetInfoList()
    {
        // Returns the live list, so changes made through it bypass the size counter and the buff
        // refresh.
        return InfoList;
    }

    /// <summary>
    /// Add an equipment by its name
    /// </summary>
    public void AddEquipment(int equipName)
    {
        // Built from definition data alone, so its hero and troop stat fields stay zero.
        EquipmentInfo info = new EquipmentInfo();
        info.fillByName(equipName);
        AddEquipment(info);
    }

    public void AddEquipment(EquipmentInfo info)
    {
        if (currentPackageSize >= MaxPackageSize)
        {
            return;
        }

        InfoList.Add(info);
        currentPackageSize++;
        RefeshBuffByEquipment();
    }

    /// <summary>
    /// Remove the first equipment with the given name
    /// </summary>
    private void RemoveEquipment(int equipName)
    {
        foreach (EquipmentInfo info in InfoList)
        {
            if (info.EquipName == equipName)
            {
                // Removing inside foreach is only allowed because the loop breaks at once.
                // Continuing would make the enumerator throw.
                InfoList.Remove(info);
                currentPackageSize--;
                RefeshBuffByEquipment();
                break;
            }
        }
    }

    /// <summary>
    /// Remove all equipments from equipment package
    /// </summary>
    private void RemoveAllEquipment()
    {
        InfoList.Clear();
        // Runs after Clear, so every total drops to zero.
        RefeshBuffByEquipment();
        currentPackageSize = 0;
    }

    public float HeroHpBuff = 0;

    public float HeroHpPercentBuff = 0;

    public float HeroDpsBuff = 0;

    public float HeroDpsPercentBuff = 0;

    /// <summary>
    /// count buff
    /// </summary>
    private void RefeshBuffByEquipment()
    {
        // Totals are reset and summed again from the list each time, so repeated calls never add
        // up twice.
        HeroHpBuff = 0;
        HeroHpPercentBuff = 0;
        HeroDpsBuff = 0;
        HeroDpsPercentBuff = 0;

        foreach (EquipmentInfo info in InfoList)
        {
            HeroHpBuff += info.HeroLife;
            HeroHpPercentBuff += info.HeroLifePercent;
            HeroDpsBuff += info.HeroDps;
            HeroDpsPercentBuff += info.HeroDpsPercent;
        }

        // Only the HP totals are passed to the hero here. The DPS totals are just stored in the
        // fields.
        sourceHero.SetMaxHPBuff(HeroHpBuff, HeroHpPercentBuff);
    }

    public void Update()
    {
        if (Level.Instance == null ||
            Level.Instance.AttackRole == null ||
            Level.Instance.AttackRole.Troops == null)
        {
            return;
        }
        // For example, with lastUpdateTime at 0 a pass runs at fixedTime 0.6, and the next runs
        // only once fixedTime is past 1.1.
        if ((Time.fixedTime - lastUpdateTime) > UpdateDiffer)
        {
            lastUpdateTime = Time.fixedTime;
            List<Soldier> soldiers = Level.Instance.AttackRole.Troops.dropedSoldiers;
            foreach (EquipmentInfo equip in InfoList)
            {
                // Items without a halo neither add nor remove soldier buffs.
                if (equip.HaloRange <= 0)
                {
                    continue;
                }

                foreach (var soldier in soldiers)
                {
                    Vector3 soldierPos = soldier.Position;
                    if (sourceHero.IsDead() == false && Navigation.NavGeometry.NearEnoughWith2D(sourceHero.Position, soldierPos, equip.HaloRange))
                    {
                        soldier.AddBuffByEquipment(equip.TroopLifePercent, equip.TroopDpsPercent);
                    }
                    else
                    {
                        soldier.RemoveBuffByEquipment();
                    }
                }

                // Debug aid that draws the halo radius around the hero.
                if (dbgShowRange)
                {
                    sourceHero.getRangeViewer2nd().Show();
                    sourceHero.getRangeViewer2nd().SetNearRange(0f);
                    sourceHero.getRangeViewer2nd().SetFarRange(equip.HaloRange);
                    sourceHero.getRangeViewer2nd().gameObject.transform.position = sourceHero.Position;
                }

            }
        }

    }

    /// <summary>
    /// Removes the buff from every deployed soldier, whatever its distance.
    /// </summary>
    public void RemoveAllSoldierBuff()
    {
        List<Soldier> soldiers = Level.Instance.AttackRole.Troops.dropedSoldiers;
        foreach (var soldier in soldiers)
        {
            soldier.RemoveBuffByEquipment();
        }
    }

    /// <summary>
    /// Sums the troop life percentages of all equipped items, so one item with 10 gives 10.
    /// </summary>
    public float AddLifeBuff
    {
        get
        {
            float add_life_buff = 0;
            foreach (EquipmentInfo equip in InfoList)
            {
                add_life_buff += equip.TroopLifePercent;
            }
            return add_life_buff;
        }
    }
    public float AddDpsBuff
    {
        get
        {
            float add_dps_buff = 0;
            foreach (EquipmentInfo equip in InfoList)
            {
                add_dps_buff += equip.TroopDpsPercent;
            }
            return add_dps_buff;
        }
    }
}
