/*
 * Implements the mage hero: every stat is looked up in the mage property table using the row keyed
 * by the hero's level, and its two skill slots, 0 and 1, stand for Frost and Blizzard. Frost is
 * delivered late. ExecuteSkill hooks AttackCallback onto the animation, and that callback fires a
 * reused bullet at skillDestBuilding whose arrival runs SkillFrost.FrostEnd. Blizzard returns a
 * SkillBlizzard object at once. While the player aims, onMoveToUseSkill draws the blizzard range
 * and highlights buildings inside it, and OnCheckSelSkill refuses Frost when no defensive building
 * is left.
 */
using UnityEngine;
using Type = AutoGenerate.Type;
using Data = AutoGenerate.Data;

class HeroMage : HeroBase 
{
    /// <summary>
    /// Slot indexes used by every switch below; TotalSkillTypeCount is the last value plus one, so
    /// 2.
    /// </summary>
    private enum SillTypeList : int{
        frost = 0,
        blizzard = 1,
    }

    /// <summary>
    /// Created on the first frost shot and then reused, with only its start and end points reset
    /// for each later shot.
    /// </summary>
    private Bullet frost_bullet;

    public HeroMage(Role role, Vector3 pos)
        : base(role, pos)
    {
        DebugLog.Log("on create mage");
    }

    /// <summary>
    /// Read for the current HeroLevel; GetLife and the other Get methods take an explicit level
    /// instead.
    /// </summary>
    public override int Life
    {
        get
        {
            return CharacterDefineData.Instance.Manager.HeroMagePropertyData.GetPropertyByKeyName(this.HeroLevel).Life;
        }
    }
    public override int GetLife(int level)
    {
        return CharacterDefineData.Instance.Manager.HeroMagePropertyData.GetPropertyByKeyName(level).Life;
    }

    public override int HeroTitle
    {
        get
        {
            return (int)CharacterDefineData.Instance.Manager.HeroMagePropertyData.GetPropertyByKeyName(this.HeroLevel).HeroTitle;
        }
    }
    public override int GetHeroTitle(int level)
    {
        return (int)CharacterDefineData.Instance.Manager.HeroMagePropertyData.GetPropertyByKeyName(level).HeroTitle;
    }

    public override int Dps
    {
        get
        {
            return CharacterDefineData.Instance.Manager.HeroMagePropertyData.GetPropertyByKeyName(this.HeroLevel).Dps;
        }
    }
    public override int GetDps(int level)
    {
        return CharacterDefineData.Instance.Manager.HeroMagePropertyData.GetPropertyByKeyName(level).Dps;
    }

    public override float DamagePerAttack
    {
        get
        {
            return CharacterDefineData.Instance.Manager.HeroMagePropertyData.GetPropertyByKeyName(this.HeroLevel).DamagePerAttack;
        }
    }

    public override float AttackPerSecond
    {
        get
        {
            return CharacterDefineData.Instance.Manager.HeroMagePropertyData.GetPropertyByKeyName(this.HeroLevel).AttackPerSecond;
        }
    }

    public override int Exp
    {
        get
        {
            return CharacterDefineData.Instance.Manager.HeroMagePropertyData.GetPropertyByKeyName(this.HeroLevel).Exp;
        }
    }

    /// <summary>
    /// Only levels 1 through MaxLevel reach the table; any other level gives 0, for example
    /// GetExp(0) or GetExp(MaxLevel + 1).
    /// </summary>
    public override int GetExp(int level)
    {
        if (level <= 0 || level > MaxLevel)
        {
            return 0;
        }
        return CharacterDefineData.Instance.Manager.HeroMagePropertyData.GetPropertyByKeyName(level).Exp;
    }

    public override int Speed
    {
        get
        {
            return CharacterDefineData.Instance.Manager.HeroMagePropertyData.GetPropertyByKeyName(this.HeroLevel).Speed;
        }
    }
    /// <summary>
    /// Equals the number of rows in the mage property list, which GetExp treats as the highest
    /// level.
    /// </summary>
    public override int MaxLevel
    {
        get
        {
            return CharacterDefineData.Instance.Manager.HeroMagePropertyData.HeroMagePropertyList.Count;
        }
    }

    public override Type.HeroName HeroName
    {
        get { return Type.HeroName.Mage; }
    }

    /// <summary>
    /// Index 0 maps to Frost, and any other index, not just 1, maps to Blizzard.
    /// </summary>
    public override int SkillIndexToType(int index)
    {
        if (index == 0)
            return (int)AutoGenerate.Type.HeroSkill.Frost;
        else
            return (int)AutoGenerate.Type.HeroSkill.Blizzard;
    }
    public override int TotalSkillTypeCount
    {
        get
        {
            return (int)SillTypeList.blizzard+1;
        }
    }
    public override float CuringSpeed
    {
        get
        {
            return CharacterDefineData.Instance.Manager.HeroMagePropertyData.GetPropertyByKeyName(this.HeroLevel).CuringSpeed;
        }
    }
    /// <summary>
    /// Reads the chosen skill's table row at the current HeroLevel; an index outside the two slots
    /// triggers the assert and returns -1.
    /// </summary>
    public override int GetSkillRechargeTime(int typeIndex)
    {
        
        switch (typeIndex)
        {
            case (int)SillTypeList.frost:
                return CharacterDefineData.Instance.Manager.MageSkillFrostPropertyData.GetPropertyByKeyName(this.HeroLevel).RechargeTime;
            case (int)SillTypeList.blizzard:
                return CharacterDefineData.Instance.Manager.MageSkillBlizzardPropertyData.GetPropertyByKeyName(this.HeroLevel).RechargeTime;
            default:
                DebugLog.Assert(false, "should never goes here");
                return -1;
        }
    }
    public override int GetSkillMaxvAilableCount(int typeIndex)
    {
        switch (typeIndex)
        {
            case (int)SillTypeList.frost:
                return CharacterDefineData.Instance.Manager.MageSkillFrostPropertyData.GetPropertyByKeyName(this.HeroLevel).Number;
            case (int)SillTypeList.blizzard:
                return CharacterDefineData.Instance.Manager.MageSkillBlizzardPropertyData.GetPropertyByKeyName(this.HeroLevel).Number;
            default:
                DebugLog.Assert(false, "should never goes here");
                return -1;
        }
    }

    /// <summary>
    /// Counts rows from the start of the skill's table up to and including the first row with
    /// Number above zero, giving that row's 1-based position as the unlock level. For Numbers 0, 0,
    /// 2 the result is 3. If no row has a positive Number, the result is the row count, and an
    /// unknown index returns 0.
    /// </summary>
    public override int GetSkillUnlockLevel(int typeIndex)
    {
        int level = 0;
        switch (typeIndex)
        {
            case (int)SillTypeList.frost:
                foreach (Data.MageSkillFrostProperty data in CharacterDefineData.Instance.Manager.MageSkillFrostPropertyData.MageSkillFrostPropertyList)
                {
                    level++;
                    if (data.Number > 0)
                        break;
                }
                break;
            case (int)SillTypeList.blizzard:
                foreach (Data.MageSkillBlizzardProperty data in CharacterDefineData.Instance.Manager.MageSkillBlizzardPropertyData.MageSkillBlizzardPropertyList)
                {
                    level++;
                    if (data.Number > 0)
                        break;
                }
                break;
        }
        return level;
    }

    /// <summary>
    /// Runs on an animation event during the frost cast. It stops if there is no target building or
    /// the mage is dead. Otherwise it aims the bullet from the trigger point to the building's root
    /// plus a top offset at speed 72, and creates a fresh SkillFrost per shot whose FrostEnd is the
    /// bullet's hit callback.
    /// </summary>
    protected void AttackCallback(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
    {
        if (this == null)
            return;

        if (skillDestBuilding == null || IsDead())
            return;
        if (frost_bullet == null)
        {
            frost_bullet = Role.CreateBullet(GetTrigerrPos(), skillDestBuilding.RootPostion + GetTopOffset2(), 10);
        }
        else
        {
            frost_bullet.SetStartEndPos(GetTrigerrPos(), skillDestBuilding.RootPostion + GetTopOffset2());
        }
        frost_bullet.SetSpeed(72f);
        SkillFrost s = new SkillFrost(this, skillDestBuilding);
        frost_bullet.FireTarget(s.FrostEnd, null);
    }
    /// <summary>
    /// The base method runs first. Frost returns null because its effect arrives later through
    /// AttackCallback. Blizzard clears the animation delegate so the frost callback cannot fire
    /// during its animation, and returns the SkillBlizzard at once. Any other index returns null.
    /// </summary>
    public override SkillBase ExecuteSkill(int typeIndex)
    {
        base.ExecuteSkill(typeIndex);
        
        switch (typeIndex)
        {
            case (int)SillTypeList.frost:
                SetFaceDir(skillDestPoint - this.Position);
                animatedSprite.animationEventDelegate = AttackCallback;
                _controllerHero.Command((int)HeroStatus.SKILL_1);
                PlayPreLoadFx(FxPool.PreLoadFxName.Frost_start, 2);
                AudioManager.Instance.PlayClip("vfx_mage_skill_1",AudioManager.AudioType.vfx,false);
                break;
            case (int)SillTypeList.blizzard:
                SetFaceDir(skillDestPoint - this.Position);
                animatedSprite.animationEventDelegate = null;
                _controllerHero.Command((int)HeroStatus.SKILL_2);
                AudioManager.Instance.PlayClip("vfx_mage_skill_2_cast", AudioManager.AudioType.vfx, false);
                PlayPreLoadFx(FxPool.PreLoadFxName.Blizzard_start, 0);
                
                SkillBlizzard s = new SkillBlizzard(this, skillDestPoint);
                return s;
        };

        return null;
    }

    /// <summary>
    /// Battlefield cooldown for the slot at the current level; unknown slots give 0.
    /// </summary>
    protected override long SkillBattleCollDownTotalTime(int index)
    {
        switch (index)
        {
            case ((int)SillTypeList.frost):
                return CharacterDefineData.Instance.Manager.MageSkillFrostPropertyData.GetPropertyByKeyName(HeroLevel).BattlefieldCoolDown;
            case ((int)SillTypeList.blizzard):
                return CharacterDefineData.Instance.Manager.MageSkillBlizzardPropertyData.GetPropertyByKeyName(HeroLevel).BattlefieldCoolDown;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Called as the aim point moves. For Blizzard it shows the range marker scaled by AttackRadius
    /// times 10 and refreshes the shared static building list. It then clears the blizzard shader
    /// on every standing building and re-applies it to those within reach. Any other slot hides the
    /// marker and clears the shader using the list as last filled, without refreshing it.
    /// </summary>
    protected override void onMoveToUseSkill(Vector3 pos,int typeIndex)
    {
        if (typeIndex == (int)SillTypeList.blizzard)
        {
            getRangeBlizzard().Show();
            getRangeBlizzard().SetXZRange(CharacterDefineData.Instance.Manager.MageSkillBlizzardPropertyData.GetPropertyByKeyName(HeroLevel).AttackRadius * 10);
            getRangeBlizzard().gameObject.transform.position = pos;

            Level.Instance.DefendRole.GetAllBuilding(HeroBase.buildingList);
            foreach (BuildingBase building in HeroBase.buildingList)
            {
                if (building.IsDestroyedOrLevel0())
                {
                    continue;
                }
                building.PlayShaderEffectEnd(BuildingBase.ShaderEffect.Blizzard);
                
                // Half of the polygon's bottom width serves as the building's radius. A building 4
                // units wide with AttackRadius 3 is highlighted when its position is within 5 of
                // the aim point in 2D.
                float bulidRidus = (Mathf.Abs(building.GetBuildPoly().BottomLeft.x - building.GetBuildPoly().BottomRight.x)) / 2;
                if(Navigation.NavGeometry.NearEnoughWith2D(pos, building.Position, bulidRidus + CharacterDefineData.Instance.Manager.MageSkillBlizzardPropertyData.GetPropertyByKeyName(HeroLevel).AttackRadius))
                {
                    building.PlayShaderEffect(BuildingBase.ShaderEffect.Blizzard);
                }
            }
        }
        else
        {
            getRangeBlizzard().Hide();
            foreach (BuildingBase building in HeroBase.buildingList)
            {
                if (building.IsDestroyedOrLevel0())
                {
                    continue;
                }
                building.PlayShaderEffectEnd(BuildingBase.ShaderEffect.Blizzard);
            }
        }
    }
    /// <summary>
    /// The default -1 hides the range marker whatever skill was being aimed.
    /// </summary>
    protected override void onCancelMoveToUseSkill(int typeIndex = -1)
    {
        if (typeIndex == (int)SillTypeList.blizzard || typeIndex == -1)
        {
            getRangeBlizzard().Hide();
        }
    }

    /// <summary>
    /// Only Frost has a duration here: the level's FrostTime plus the Duration of the first
    /// equipped item affecting Frost. So FrostTime 3 with one such item of Duration 2 gives 5.
    /// Later matching items are ignored because of the break, and other skills give 0.
    /// </summary>
    public override float GetSkillTotalTime(Type.HeroSkill heroSkillName)
    {
        if (heroSkillName == Type.HeroSkill.Frost)
        {
            float addTime = 0;
            foreach (EquipmentInfo equipment in EquipmentPackage.GetInfoList())
            {
                if ((Type.HeroSkill)equipment.EquipAffectHeroSkill == Type.HeroSkill.Frost)
                {
                    addTime += equipment.Duration;
                    break;
                }
            }
            return CharacterDefineData.Instance.Manager.MageSkillFrostPropertyData.GetPropertyByKeyName(HeroLevel).FrostTime + addTime;
        }
        return 0;
    }
    /// <summary>
    /// Frost needs at least one standing building whose definition targets Defense; otherwise
    /// errorText gets the localized hint and the result is false. Every other skill passes with
    /// errorText null.
    /// </summary>
    public override bool OnCheckSelSkill(int skillName, out string errorText)
    {
        errorText = null;
        if (skillName == (int)AutoGenerate.Type.HeroSkill.Frost)
        {
            Level.Instance.DefendRole.GetAllBuilding(HeroBase.buildingList);
            int count = 0;
            foreach (BuildingBase building in HeroBase.buildingList)
            {
                if (building.IsDestroyedOrLevel0())
                {
                    continue;
                }
                Data.BuildingDefines def = CharacterDefineData.Instance.Manager.BuildingDefinesData.GetPropertyByKeyName((Type.BuildingType)building.BuildingType);
                if (def.Target != Type.Favorite.Defense)
                {
                    continue;
                }
                count ++;
            }
            if (count == 0)
            {
                errorText = Localization.instance.Get("HINT_CLIENT_NO_TARGET_FOR_FROST");
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Always returns true. For Frost and Blizzard, the hint set by the base call is replaced by a
    /// tip; for other skills, whatever the base call put in hintText is kept.
    /// </summary>
    public override bool OnSelectSkill(SkillInfo info, out string hintText)
    {
        hintText = null;
        base.OnSelectSkill(info, out hintText);
        if (info.heroSkillType == (int)AutoGenerate.Type.HeroSkill.Frost)
        {
            hintText = Localization.instance.Get("BATTLE_TIPS_6");
            return true;
        }
        else if (info.heroSkillType == (int)AutoGenerate.Type.HeroSkill.Blizzard)
        {
            hintText = Localization.instance.Get("BATTLE_TIPS_7");
            return true;
        }
       
        return true;
    }
}
