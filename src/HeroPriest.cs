/*
 * Implements the priest hero. Every stat is looked up in the priest property table by the current
 * HeroLevel, and each of the two skills reads its own table by the same level. Guardian (slot 0)
 * sets notTakeDamage, so TakeDamage returns 0, and is kept in lastGuardian. Teleport (slot 1) runs
 * in two steps. OnSelectSkill hides the visible dropped soldiers and the priest, pauses any
 * running guardian effect and turns the AI off. ExecuteSkill then turns the AI back on and creates
 * SkillTeleport toward skillDestPoint, and onTeleportEnd resumes the guardian effect.
 */
using UnityEngine;
using System.Collections.Generic;
using AutoGenerate.Type;

class HeroPriest : HeroBase
{
    public HeroPriest(Role role, Vector3 pos)
        : base(role, pos)
    {
        DebugLog.Log("on create Priest");
    }

    protected override string UnitSelectedPathName
    {
        get
        {
            return "Plat/tkData/Sprite/heroSelectedPlat";
        }
    }

    public override int Life
    {
        get
        {
            return CharacterDefineData.Instance.Manager.HeroPriestPropertyData.GetPropertyByKeyName(HeroLevel).Life;
        }
    }

    public override int GetLife(int level)
    {
        return CharacterDefineData.Instance.Manager.HeroPriestPropertyData.GetPropertyByKeyName(level).Life;
    }

    public override int HeroTitle
    {
        get { return (int)CharacterDefineData.Instance.Manager.HeroPriestPropertyData.GetPropertyByKeyName(HeroLevel).HeroTitle; }
    }

    public override int GetHeroTitle(int level)
    {
        return (int)CharacterDefineData.Instance.Manager.HeroPriestPropertyData.GetPropertyByKeyName(level).HeroTitle;
    }

    public override int Dps
    {
        get { return CharacterDefineData.Instance.Manager.HeroPriestPropertyData.GetPropertyByKeyName(HeroLevel).Dps; }
    }

    public override int GetDps(int level)
    {
        return CharacterDefineData.Instance.Manager.HeroPriestPropertyData.GetPropertyByKeyName(level).Dps;
    }

    public override float DamagePerAttack
    {
        get { return CharacterDefineData.Instance.Manager.HeroPriestPropertyData.GetPropertyByKeyName(HeroLevel).DamagePerAttack; }
    }

    public override float AttackPerSecond
    {
        get { return CharacterDefineData.Instance.Manager.HeroPriestPropertyData.GetPropertyByKeyName(HeroLevel).AttackPerSecond; }
    }

    public override int Exp
    {
        get { return CharacterDefineData.Instance.Manager.HeroPriestPropertyData.GetPropertyByKeyName(HeroLevel).Exp; }
    }

    public override int GetExp(int level)
    {
        // Levels outside 1..MaxLevel give 0 instead of a table lookup, so GetExp(MaxLevel + 1)
        // returns 0. The Exp property does no such check.
        if (level <= 0 || level > MaxLevel) return 0;
        return CharacterDefineData.Instance.Manager.HeroPriestPropertyData.GetPropertyByKeyName(level).Exp;
    }

    public override int Speed
    {
        get { return CharacterDefineData.Instance.Manager.HeroPriestPropertyData.GetPropertyByKeyName(HeroLevel).Speed; }
    }

    public override int MaxLevel
    {
        // The level count is the number of rows in the priest table: a table with 10 rows gives
        // MaxLevel 10.
        get { return CharacterDefineData.Instance.Manager.HeroPriestPropertyData.HeroPriestPropertyList.Count; }
    }

    public override HeroName HeroName
    {
        get { return HeroName.Priest; }
    }

    public override int TotalSkillTypeCount
    {
        // Two skills, matching the two SillTypeList slots 0 and 1.
        get { return 2;}
    }

    // 一秒加返 X 格子剩余HP
    public override float CuringSpeed
    {
        get
        {
            return CharacterDefineData.Instance.Manager.HeroPriestPropertyData.GetPropertyByKeyName(HeroLevel).CuringSpeed;
        }
    }

    /// <summary>
    /// Skill slot indices, used as typeIndex in the skill methods below. SkillIndexToType and
    /// SkillTypeToIndex map them to and from HeroSkill values.
    /// </summary>
    enum SillTypeList
    {
        guardian = 0,
        teleport = 1,
    }

    /// <summary>
    /// Returns the recharge time for the current level. An index outside the two slots trips the
    /// assert and returns -1.
    /// </summary>
    public override int GetSkillRechargeTime(int typeIndex)
    {
        switch (typeIndex)
        {
            case (int)SillTypeList.guardian:
                return CharacterDefineData.Instance.Manager.PriestSkillGuardianPropertyData.GetPropertyByKeyName(HeroLevel).RechargeTime;
            case (int)SillTypeList.teleport:
                return CharacterDefineData.Instance.Manager.PriestSkillTeleportPropertyData.GetPropertyByKeyName(HeroLevel).RechargeTime;
        }
        DebugLog.Assert(false, "should never goes here");
        return -1;
    }

    /// <summary>
    /// Number is the count of charges the skill has at the current level. An unknown index asserts
    /// and returns -1.
    /// </summary>
    public override int GetSkillMaxvAilableCount(int typeIndex)
    {
        switch (typeIndex)
        {
            case (int)SillTypeList.guardian:
                return CharacterDefineData.Instance.Manager.PriestSkillGuardianPropertyData.GetPropertyByKeyName(HeroLevel).Number; ;
            case (int)SillTypeList.teleport:
                return CharacterDefineData.Instance.Manager.PriestSkillTeleportPropertyData.GetPropertyByKeyName(HeroLevel).Number; ;
        }
        DebugLog.Assert(false, "should never goes here");
        return -1;
    }

    /// <summary>
    /// Counts table rows up to and including the first row whose Number is above 0. If rows one and
    /// two have Number 0 and row three has 2, the result is 3. If no row has charges, the result is
    /// the row count, and an unknown index gives 0.
    /// </summary>
    public override int GetSkillUnlockLevel(int typeIndex)
    {
        int unlockLevel = 0;
        switch (typeIndex)
        {
            case (int)SillTypeList.guardian:
                foreach (var element in CharacterDefineData.Instance.Manager.PriestSkillGuardianPropertyData.PriestSkillGuardianPropertyList)
                {
                    unlockLevel++;
                    if (element.Number > 0) break;
                }
                break;
            case (int)SillTypeList.teleport:
                foreach (var element in CharacterDefineData.Instance.Manager.PriestSkillTeleportPropertyData.PriestSkillTeleportPropertyList)
                {
                    unlockLevel++;
                    if (element.Number > 0) break;
                }
                break;
        }

        return unlockLevel;
    }

    // 需要override，因为修改了技能ui的刷新
    protected override long SkillBattleCollDownTotalTime(int index)
    {
        // Unlike the two methods above, an unknown index gives a cooldown of 0 without asserting.
        switch (index)
        {
            case (int)SillTypeList.guardian:
                return CharacterDefineData.Instance.Manager.PriestSkillGuardianPropertyData.GetPropertyByKeyName(HeroLevel).BattlefieldCoolDown;
            case (int)SillTypeList.teleport:
                return CharacterDefineData.Instance.Manager.PriestSkillTeleportPropertyData.GetPropertyByKeyName(HeroLevel).BattlefieldCoolDown;
            default:
                return 0; 
        }
    }

    // v2.5.0x更改，修改瞬移模式
    public override bool OnSelectSkill(SkillInfo info, out string hintText)
    {
        // The hint stays null unless the teleport is accepted, and any skill other than Teleport
        // returns false without calling the base method.
        hintText = null;
        if (info.heroSkillType == (int)HeroSkill.Teleport)
        {
            if(!CanUseSkill(SkillTypeToIndex(info.heroSkillType)))return false;
        
            AudioManager.Instance.PlayClip("vfx_priest_skill_2_disappear", AudioManager.AudioType.vfx,false, true);

            base.OnSelectSkill(info, out hintText);

            // In a replay, the remaining charges of slot 1 and the dead-in-troop state are not
            // checked here.
            if (!Level.Instance.IsReplay())
            {
                if (GetSkillAvailableCount(1) <= 0 || isDeadInTroop) return false;
            }

            // 获得小怪兵列表
            List<Soldier> soldierList = Level.Instance.PlayerRole.Troops.dropedSoldiers;
            // Each visible dropped soldier is hidden, starts its own teleport and is parked at
            // (10000, 0, 10000), far from the field. Soldiers already hidden are left as they are.
            foreach (Soldier key in soldierList)
            {
                if (key.isVisiable)
                {
                    key.SetVisiable(false);
                    key.StartTelport();   // 随机传送回来
                    key.Position = new Vector3(10000, 0, 10000);
                }
            }

            // A guardian that is still running is deactivated before the priest vanishes, so
            // onTeleportEnd can reactivate it.
            if (isVisiable)
            {
                if (lastGuardian != null && !lastGuardian.IsEnd)
                    lastGuardian.OnDeactiveEffect();
                StartTelport();
                SetVisiable(false);
                EnableAI(false);
            }
            getRangeViewer2nd().Hide();
            // While the teleport is pending in the attack view, every button except back-home is
            // disabled.
            if (Level.Instance.interfaceView as AttackViewInterface != null)
            {
                (Level.Instance.interfaceView as AttackViewInterface).DisableAllBtnClickButBackHome();
            }
            hintText = Localization.instance.Get("BATTLE_TIPS_9");
            return true;
        }

        return false;
    }

    /// <summary>
    /// When the guardian animation ends, the priest resumes attacking the building if it still
    /// stands. After the teleport animation nothing is queued, and the priest stays hidden.
    /// </summary>
    public override void SetSkillAnimCompleteNextDo(bool isAttacking, BuildingBase attackToBuild, BehaviorPlayAnimationOnce behavior)
    {
        switch (_willDoSkillTypeIdx)
        {
            case (int)SillTypeList.guardian: // 结束的时候，恢复正常的动作
                if (isAttacking && attackToBuild != null && !attackToBuild.IsDestroyedOrLevel0())
                {
                    behavior.SetNextCommand(controllerHero, (int)ControllerHero.CommandType.Attack, attackToBuild, Vector3.zero);
                }
                break;
            case (int)SillTypeList.teleport:// 结束的时候隐身
                break;
        }
    }

    /// <summary>
    /// Calls the base method first, then adds the priest's own work. An index outside the two slots
    /// returns null.
    /// </summary>
    public override SkillBase ExecuteSkill(int typeIndex)
    {
        base.ExecuteSkill(typeIndex);

        switch (typeIndex)
        {
            case (int)SillTypeList.guardian:
                animatedSprite.animationEventDelegate = null;
                // Setting notTakeDamage is what makes the guardian block damage: TakeDamage checks
                // it before calling the base.
                _controllerHero.Command(ControllerHero.CommandType.Idle_Heart);
                AudioManager.Instance.PlayClip("vfx_priest_skill_1", AudioManager.AudioType.vfx,false, true);
                SkillGuardian newSkill = new SkillGuardian(this);
                notTakeDamage = true;
                lastGuardian = newSkill;
                return newSkill;
            case (int)SillTypeList.teleport:
                // Turns back on the AI that OnSelectSkill turned off when the teleport was chosen.
                EnableAI(true);
                animatedSprite.animationEventDelegate = null;
                _controllerHero.Command(ControllerHero.CommandType.Idle_COLLECT);
                SkillTeleport skill = new SkillTeleport(this, skillDestPoint);
                return skill;
        }

        return null;
    }

    /// <summary>
    /// Any index other than the guardian slot maps to Teleport.
    /// </summary>
    public override int SkillIndexToType(int index)
    {
        if (index == (int)SillTypeList.guardian) return (int)HeroSkill.Guardian;
        return (int)HeroSkill.Teleport;
    }

    public int SkillTypeToIndex(int skillType)
    {
        // Any skill type other than Guardian maps to the teleport slot.
        if (skillType == (int)HeroSkill.Guardian) return (int)SillTypeList.guardian;
        return (int)SillTypeList.teleport;
    }

    /// <summary>
    /// The most recent guardian. It is paused and resumed around a teleport, and its alive time
    /// gives GetSkillRestTime.
    /// </summary>
    private SkillGuardian lastGuardian;

    public bool notTakeDamage = false;

    public override float TakeDamage(float damage)
    {
        if (notTakeDamage) return 0;
        return base.TakeDamage(damage);
    }


    // 瞬移完以后要应用的函数
    public void onTeleportEnd()
    {
        // Reactivates the guardian effect that OnSelectSkill deactivated, if the guardian has not
        // ended meanwhile.
        if (lastGuardian != null && !lastGuardian.IsEnd) lastGuardian.OnReAectiveEffect();
    }

    /// <summary>
    /// The guardian lasts the table's LastTime plus the Duration of the first equipped item that
    /// affects Guardian; later items are not added. LastTime 10 and Duration 5 give 15. Other
    /// skills return 0.
    /// </summary>
    public override float GetSkillTotalTime(HeroSkill heroSkillName)
    {
        if (heroSkillName == HeroSkill.Guardian)
        {
            float lastTime = 0;
            foreach (EquipmentInfo element in EquipmentPackage.GetInfoList())
            {
                if (element.EquipAffectHeroSkill == (int)HeroSkill.Guardian)
                {
                    lastTime = lastTime + element.Duration;
                    break;
                }
            }

            return CharacterDefineData.Instance.Manager.PriestSkillGuardianPropertyData.GetPropertyByKeyName(HeroLevel).LastTime + lastTime;
        }
        return 0;
    }

    /// <summary>
    /// Total time minus the guardian's alive time: 15 − 4 gives 11. It is 0 when no guardian is
    /// running or for any other skill.
    /// </summary>
    public override float GetSkillRestTime(HeroSkill heroSkillName)
    {
        if (heroSkillName == HeroSkill.Guardian && lastGuardian != null && !lastGuardian.IsEnd)
        {
            return GetSkillTotalTime(heroSkillName) - lastGuardian.GetAliveTime();
        }
        return 0;
    }
}
