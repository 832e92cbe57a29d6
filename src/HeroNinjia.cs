/*
 * Implements a ninja hero with two skills: a warp (index 0) and a refraction shield (index 1).
 * Every stat and skill value is read from property tables indexed by HeroLevel. For a warp,
 * fixSkillDestPos and onMoveToUseSkill choose a destination point and possibly a building under
 * it. ExecuteSkill then parks the unit and enters a wait state, and Update creates the SkillWarp
 * 0.5 seconds later from the cached warpDestPos and warpDestBuild. For refraction, ExecuteSkill
 * adds a BuffRefraction whose shield count TakeDamage spends one hit at a time, and the hint label
 * built in Init shows the count. The highlight on the chosen building is tracked in
 * lastWarDestBuild and is cleared before each new skill or command.
 */
using UnityEngine;
using System.Collections.Generic;
using AutoGenerate.Type;

class HeroNinjia : HeroBase
{
    public const bool IsDirectlyWarp = false;

	    // 状态机 - 普通状态
    const int NinjaStateCommon = 0;
    // 准备闪现状态
    const int NinjaStateWaitToWarp = 1;
    // 闪现后状态
    const int NinjaStateAfterWarp = 2;

    protected ItemLabel _refrectionHint;// 特殊技能数量显示

    // 状态计时器
    float NinjiaStateTimer;

    /// <summary>
    /// Holds one of the three NinjaState constants and defaults to NinjaStateCommon (0). Update
    /// only advances NinjiaStateTimer while this is nonzero.
    /// </summary>
    int ninjiaState;

    public HeroNinjia(Role role, Vector3 pos)
        : base(role, pos)
    {
        DebugLog.Log("on create ninjia");
    }

    // 由于需要特殊技能数量显示，需要初始化自己的refreshSkillUI，所以需要override
    public override void Init(int type)
    {
        base.Init(type);



        // Loads the label prefab from Resources and works on an instantiated copy, so the prefab
        // asset itself is never changed.
        GameObject hintObj = Resources.Load("ui/Refrection") as GameObject;
        hintObj = GameObject.Instantiate(hintObj) as GameObject;
        hintObj.name = "ninjia_refrectionHint";
        _refrectionHint = hintObj.GetComponent<ItemLabel>();
        Level.Instance.AttachGameUI(_refrectionHint.transform);
        // The label starts hidden. StartRefraction and SetRefractionNumber later set its text to
        // the current shield count.
        _refrectionHint.gameObject.SetActive(false);

        // Registers the label with the top hint manager as a SkillFX entry with a value of 3f,
        // then sorts the manager so the new entry takes its place among the others.
        _topHintManager.Add(hintObj, TopHintType.SkillFX, 3f);
        _topHintManager.Sort();
    }

    /// <summary>
    /// This and the stat members below each look up one row of HeroNinjaPropertyData. Some use the
    /// level passed in and the rest use the current HeroLevel.
    /// </summary>
    public override int GetHeroTitle(int level)
    {
        return (int)CharacterDefineData.Instance.Manager.HeroNinjaPropertyData.GetPropertyByKeyName(level).HeroTitle;
    }

    public override int Life
    {
        get
        {
            return CharacterDefineData.Instance.Manager.HeroNinjaPropertyData.GetPropertyByKeyName(HeroLevel).Life;
        }
    }

    public override int GetLife(int level)
    {
        return CharacterDefineData.Instance.Manager.HeroNinjaPropertyData.GetPropertyByKeyName(level).Life;
    }

    public override int HeroTitle
    {
        get { return (int)CharacterDefineData.Instance.Manager.HeroNinjaPropertyData.GetPropertyByKeyName(HeroLevel).HeroTitle; }
    }

    public override int Dps
    {
        get { return CharacterDefineData.Instance.Manager.HeroNinjaPropertyData.GetPropertyByKeyName(HeroLevel).Dps; }
    }

    public override int GetDps(int level)
    {
        return CharacterDefineData.Instance.Manager.HeroNinjaPropertyData.GetPropertyByKeyName(level).Dps;
    }

    public override float DamagePerAttack
    {
        get { return CharacterDefineData.Instance.Manager.HeroNinjaPropertyData.GetPropertyByKeyName(HeroLevel).DamagePerAttack; }
    }

    public override float AttackPerSecond
    {
        get { return CharacterDefineData.Instance.Manager.HeroNinjaPropertyData.GetPropertyByKeyName(HeroLevel).AttackPerSecond; }
    }

    public override int Exp
    {
        get { return CharacterDefineData.Instance.Manager.HeroNinjaPropertyData.GetPropertyByKeyName(HeroLevel).Exp; }
    }

    public override int GetExp(int level)
    {
        // Levels outside 1..MaxLevel give 0 instead of a table lookup. For example, asking for
        // MaxLevel + 1 returns 0.
        if (level <= 0 || level > MaxLevel) return 0;

        return CharacterDefineData.Instance.Manager.HeroNinjaPropertyData.GetPropertyByKeyName(level).Exp;
    }

    public override int Speed
    {
        get { return CharacterDefineData.Instance.Manager.HeroNinjaPropertyData.GetPropertyByKeyName(HeroLevel).Speed; }
    }

    public override int MaxLevel
    {
        // The maximum level equals the number of rows in the property list, so valid levels are
        // taken to run from 1 to that count.
        get { return CharacterDefineData.Instance.Manager.HeroNinjaPropertyData.HeroNinjaPropertyList.Count; }
    }

    public override HeroName HeroName
    {
        get { return HeroName.Ninja; }
    }

    public override int TotalSkillTypeCount
    {
        // Two skills, matching the two values of SillTypeList.
        get { return 2;}
    }

    // 一秒加返 X 格子剩余HP
    public override float CuringSpeed
    {
        get
        {
            return CharacterDefineData.Instance.Manager.HeroNinjaPropertyData.GetPropertyByKeyName(HeroLevel).CuringSpeed;
        }
    }

    /// <summary>
    /// These values are the typeIndex used by every skill method in this class: warp is 0 and
    /// refaction is 1.
    /// </summary>
    enum SillTypeList {
        warp = 0,
        refaction = 1
    }

    public override int GetSkillRechargeTime(int typeIndex)
    {
        switch (typeIndex)
        {
            case (int)SillTypeList.warp:
                return CharacterDefineData.Instance.Manager.NinjaSkillWarpPropertyData.GetPropertyByKeyName(HeroLevel).RechargeTime;
            case (int)SillTypeList.refaction:
                return CharacterDefineData.Instance.Manager.NinjaSkillRefractionPropertyData.GetPropertyByKeyName(HeroLevel).RechargeTime;
        }
        // Any index other than 0 or 1 fails the assert and returns -1.
        DebugLog.Assert(false, "should never goes here");
        return -1;
    }

    public override int GetSkillMaxvAilableCount(int typeIndex)
    {
        switch (typeIndex)
        {
            case (int)SillTypeList.warp:
                return CharacterDefineData.Instance.Manager.NinjaSkillWarpPropertyData.GetPropertyByKeyName(HeroLevel).Number;
            case (int)SillTypeList.refaction:
                return CharacterDefineData.Instance.Manager.NinjaSkillRefractionPropertyData.GetPropertyByKeyName(HeroLevel).Number;
        }
        DebugLog.Assert(false, "should never goes here");
        return -1;
    }


    /// <summary>
    /// Finds the unlock level as the 1-based position of the first table row whose Number is above
    /// zero. With Numbers 0, 0, 2, … the loop counts to 3 and stops. If no row qualifies, the
    /// result is the list count, and an unknown index returns 0.
    /// </summary>
    public override int GetSkillUnlockLevel(int typeIndex)
    {
        int unlockLevel = 0;
        switch (typeIndex)
        {
            case (int)SillTypeList.warp:
                foreach (var element in CharacterDefineData.Instance.Manager.NinjaSkillWarpPropertyData.NinjaSkillWarpPropertyList)
                {
                    unlockLevel++;
                    if (element.Number > 0) break;
                }
                break;
            case (int)SillTypeList.refaction:
                foreach (var element in CharacterDefineData.Instance.Manager.NinjaSkillRefractionPropertyData.NinjaSkillRefractionPropertyList)
                {
                    unlockLevel++;
                    if (element.Number > 0) break;
                }
                break;
        }

        return unlockLevel;
    }

    public override void Update(float dt)
    {
        base.Update(dt);

        if (ninjiaState != NinjaStateCommon)
        {
            NinjiaStateTimer += dt;

            // Only the wait-to-warp state acts on the timer. Once 0.5 seconds have passed, the
            // warp fires once and the state returns to common.
            if (NinjiaStateTimer >= 0.5f && ninjiaState == NinjaStateWaitToWarp)
            {
                // NinjaStateAfterWarp is set and then replaced by NinjaStateCommon a few lines
                // later in this same block, so Update never sees it on a later frame.
                ninjiaState = NinjaStateAfterWarp;

                // The SkillWarp receives the destination point and building that were cached when
                // the skill was aimed.
                SkillWarp skilll = new SkillWarp(this, warpDestPos, warpDestBuild);

                NinjiaStateTimer = 0f;
                ninjiaState = NinjaStateCommon;
                animatedSprite.animationEventDelegate = null;
                _controllerHero.Command(ControllerHero.CommandType.Idle_Heart);
                // Clearing the cached building means the next warp must pick its building afresh
                // in fixSkillDestPos.
                warpDestBuild = null;
            }
        }
    }


    public override void StartRefraction(int number)
    {
        // The label text is "x" followed by the count; for example, 3 gives "x3".
        _refrectionHint.FillData("x" + number);
        base.StartRefraction(number);
    }

    /// <summary>
    /// TakeDamage calls this after every absorbed hit, so the label always shows the remaining
    /// shield count.
    /// </summary>
    public override void SetRefractionNumber(int number)
    {
        base.SetRefractionNumber(number);
        _refrectionHint.FillData("x" + number);
    }

    public override SkillBase ExecuteSkill(int typeIndex)
    {
        // The base runs first. Then the previous target highlight is removed before this cast
        // chooses or highlights a new building.
        base.ExecuteSkill(typeIndex);
        // clear之前的目标的shader，因为destBuilding一定会被修改，这里需要先缓存一个
        clearLastWarpDestBuildEffect();

        switch (typeIndex)
        {
            case (int)SillTypeList.refaction:
                // Duration is the table LastTime plus the Duration of the first equipment item
                // that affects Refraction, and only that first match counts. For example, 8 + 2
                // gives 10 seconds. GetSkillTotalTime uses the same formula.
                float lastTime = CharacterDefineData.Instance.Manager.NinjaSkillRefractionPropertyData.GetPropertyByKeyName(HeroLevel).LastTime;
                foreach (EquipmentInfo element in EquipmentPackage.GetInfoList())
                {
                    if (element.EquipAffectHeroSkill == (int)HeroSkill.Refraction)
                    {
                        lastTime = lastTime + element.Duration;
                        break;
                    }
                }
                BuffBase buff = GetBuff(typeof(BuffRefraction));
                // The buff receives the computed duration and the refraction start effect,
                // attached to the sprite's transform.
                BuffRefraction buffl = new BuffRefraction(this, lastTime, PlayPreLoadFx(FxPool.PreLoadFxName.Refraction_start, 2, animatedSprite.transform));
                AudioManager.Instance.PlayClip("vfx_ninja_skill_2", AudioManager.AudioType.vfx,false, true);
                addBuff(buffl);

                // lastSkill and lastSkillTime are what GetSkillRestTime uses to count down the
                // remaining duration.
                lastSkill = new SkillRefaction(this);
                lastSkillTime = TimerManager.GetSecondFromTodayDateTime();
                return lastSkill;

            // The warp returns null because the SkillWarp is only created later, in Update, after
            // the 0.5 second wait.
            case (int)SillTypeList.warp:

                PlayPreLoadFx(FxPool.PreLoadFxName.Wrap_start);

                // Entering the wait state with a zeroed timer starts the 0.5 second countdown that
                // Update checks.
                ninjiaState = NinjaStateWaitToWarp;
                NinjiaStateTimer = 0f;
                // The unit object is moved to (10000, 0, 10000) for the length of the wait.
                _unitObj.transform.position = new Vector3(10000, 0, 10000);

                _unitObj.unit.EnableAI(true);
                // The AI pause is 0.5 seconds, the same as the delay Update waits before creating
                // the warp.
                _controllerHero.SetPauseAITime(0.5f);
                animatedSprite.animationEventDelegate = null;
                _controllerHero.Command(ControllerHero.CommandType.Idle_Heart);

                // 重置一个BehaviorPlayAnimationOnce的下一动作
                (controllerHero.GetBehavior(typeof(BehaviorPlayAnimationOnce)) as BehaviorPlayAnimationOnce).SetNextCommand(controllerHero, (int)ControllerHero.CommandType.Count, null, Vector3.zero);
                AudioManager.Instance.PlayClip("vfx_ninja_skill_1", AudioManager.AudioType.vfx,false,true);
                // 如果，有warpDestBuild那么就需要设置shader，否则是不需要的，因为warp飞畅地点也可能有warpDestBuild时候null
                if (typeIndex == (int)SillTypeList.warp && warpDestBuild != null)
                {
                    // This highlights the building but does not record it in lastWarDestBuild.
                    // Only onMoveToUseSkill records it, so clearLastWarpDestBuildEffect only ends
                    // highlights that were set there.
                    warpDestBuild.PlayShaderEffect(BuildingBase.ShaderEffect.Chosen);
                }
                return null;
        }

        // An unknown index returns null after the base call and the highlight clear have already
        // run.
        return null;
    }

    // 需要override，因为修改了技能ui的刷新
    protected override long SkillBattleCollDownTotalTime(int index)
    {
        // Gives each skill's battlefield cooldown from its table, and 0 for any other index.
        switch (index)
        {
            case (int)SillTypeList.warp:
                return CharacterDefineData.Instance.Manager.NinjaSkillWarpPropertyData.GetPropertyByKeyName(HeroLevel).BattlefieldCoolDown;
            case (int)SillTypeList.refaction:
                return CharacterDefineData.Instance.Manager.NinjaSkillRefractionPropertyData.GetPropertyByKeyName(HeroLevel).BattlefieldCoolDown;
            default:
                return 0;
        }
    }

    // 传入的是指定的不一定能放技能的点
    protected override Vector3 fixSkillDestPos(Vector3 pos, int typeIndex)
    {
        // 确定是Refraction技能,直接传回来的就是warpDestPos
        if (typeIndex == (int)SillTypeList.refaction) return warpDestPos;

        if (ninjiaState == NinjaStateWaitToWarp) // 用来避免在使用warp技能的时不准确
        {
            return skillDestPoint;
        }

        // A fresh list is filled with the defender's buildings on every call.
        List<BuildingBase> buildingList = new List<BuildingBase>();

        // 获得所有建筑物列表
        Level.Instance.DefendRole.GetAllBuilding(buildingList);
        BuildingBase destBuilding = null;

        // warpDestBuild = null是为了，每次放技能的时候初始化之前的结果，npc和ai方式，没有准备技能这个过程，所以要重置
        warpDestBuild = null;
        // The raw point is the default destination and is kept when no building contains it.
        warpDestPos = pos;


        // 遍历所有建筑物，寻找指定技能释放建筑物，而不是指定点
        foreach (BuildingBase building in buildingList)
        {
            // 建筑如果失效或者等级<= 0, 那么continue
            if (building.IsDestroyedOrLevel0()) continue;
            
            // 判断指定点是否在建筑物列表(包含坐标信息)的哪个建筑物上面，如果某建筑物距离非常近，那么允许放技能
            if (building.GetBlockPoly().IsInPoly(pos))
            {
                // 确定warpDestBuild
                warpDestBuild = building;
                // 更新skillDestPoint,和skillDestBuilding
                skillDestPoint = CaculateBuildingTargetAttackPosition(warpDestBuild, pos);
                // The first live building in list order whose block polygon contains the point is
                // chosen. The destination then becomes an attack position next to that building
                // instead of the raw point.
                skillDestBuilding = warpDestBuild;
                warpDestPos = skillDestPoint;
                return skillDestPoint;
            }
        }

        // No building matched: the point comes back unchanged and warpDestBuild stays null, so
        // onMoveToUseSkill shows the range ring instead of a building highlight.
        return pos;
    }

    // 计算目标建筑的attack位置，传回的不是检测障碍后的点!!!
    protected Vector3 CaculateBuildingTargetAttackPosition(BuildingBase _buildingTarget)
    {
        // This overload measures from the hero's current Position.
        return CaculateBuildingTargetAttackPosition(_buildingTarget, Position);
    }

    // 计算目标建筑的attack位置
    protected Vector3 CaculateBuildingTargetAttackPosition(BuildingBase target, Vector3 myPos)
    {
        Vector3 position;
        // Picks a point on the building's outline on the side facing myPos. The end of the method
        // then snaps it to a walkable spot within AttackRange.
        Navigation.NavPoly polygon = target.GetBlockPoly();

        Vector3 intersectP1;
        Vector3 intersectP2;

        if (target is BuildingWall)
        {
            BuildingWall _target_wall = target as BuildingWall;
            
            // 如果邻居数量 > 3 则必然有攻击的空位置
            if (_target_wall.NeighbourNum > 3)
            {
                // The point is BlockSize away from the wall's centre, toward myPos. With the wall
                // at the origin, myPos at (3,0,4) and BlockSize 1, the result is (0.6,0,0.8).
                position = _target_wall.Position + (myPos - _target_wall.Position).normalized * _target_wall.BlockSize;
            }
            // 如果 1)邻居数量 < 4 2)邻居数量== 4，且右空位置的目标
            else if (_target_wall.GetNearestNoNeighbourEdge(myPos, out intersectP1, out intersectP2))
            {
                // 求出建筑物边的方向，并且求得边的中点	
                Vector3 edgeDir = intersectP1 - intersectP2;
                edgeDir.Normalize();
                // The midpoint of the nearest edge that has no neighbouring wall becomes the
                // target.
                Vector3 edgeCenter = (intersectP1 + intersectP2) * 0.5f;
                position = edgeCenter; // ai找到最近的建筑物的最近的可以攻击的点
            }
            // 如果邻居数量 == 4，且没没有空位置的目标
            else
            {
                // If no free edge is found, this uses the same centre-plus-BlockSize formula as
                // the case with more than three neighbours.
                position = _target_wall.Position + (myPos - _target_wall.Position).normalized * _target_wall.BlockSize;
            }
        } // 非城墙的建筑
        else
        {
            // Other buildings use the polygon edge facing myPos, if one is found.
            bool hasIntersectEdge = polygon.GetIntersectEdge(myPos, out intersectP1, out intersectP2);
            // 优先计算multi-line
            if (hasIntersectEdge)
            {
                // 求出建筑物边的方向，并且求得边的中点	
                Vector3 edgeDir = intersectP1 - intersectP2;
                edgeDir.Normalize();
                Vector3 edgeCenter = (intersectP1 + intersectP2) * 0.5f;
                position = edgeCenter; // ai找到最近的建筑物的最近的可以攻击的点
            }
            else // 没有发现multi-line,采用single line
            {
                // Otherwise the closest point on the polygon edge to myPos is used.
                position = polygon.GetEdgePoint(myPos);
                Vector3 normalDir = myPos - position;
                normalDir.y = 0;
                normalDir.Normalize();
            }
        }

        Vector3 edgeDir2;

        // The direction from the chosen point back toward myPos is flattened to the XZ plane. It
        // is passed as the direction for the navmesh search.
        edgeDir2 = myPos - position;
        edgeDir2.y = 0;
        edgeDir2.Normalize();

        float attackRange = AttackRange;//搞宏观优化值，会导致角色攻击不正确

        Navigation.NavMesh navmesh = Level.Instance.gameScene.GetNavMesh();
        // The search may use nodes flagged as either ground or building, because the two flags are
        // combined with a bitwise OR.
        int nodeFlag = Level.Instance.gameScene.GetFlagByName("ground") | Level.Instance.gameScene.GetFlagByName("building");
        position.y = 0f;
        // The search writes its result back into position, which is the value returned.
        navmesh.FindValidFieldInRange(position, attackRange, true, nodeFlag, edgeDir2, out position);

        return position;
    }

    public override float TakeDamage(float damage)
    {
        // While the refraction buff holds shields, each hit uses up one shield whatever its
        // damage. For example, with 2 shields the first hit leaves 1 and shows "x1". The second
        // leaves 0, which removes the buff and stops the skill timer.
        BuffBase buff = GetBuff(typeof(BuffRefraction));
        if (buff != null && buff.ShieldNumber > 0)
        {
            buff.ShieldNumber--;
            SetRefractionNumber(buff.ShieldNumber);
            
            if (buff.ShieldNumber <= 0)
            {
                // The buff's onRemove runs before the buff is taken out of the hero's buff list.
                buff.onRemove();
                removeBuff(typeof(BuffRefraction));
                
                // The skill timer is only stopped when the current scene is a SceneAttack.
                SceneAttack attackScene = Level.Instance.gameScene as SceneAttack;
                if (attackScene != null)
                    attackScene.AttackView.StopRefreshSkillTimer();
            }
            
            // An absorbed hit returns 0.001 instead of the incoming damage, and the base damage
            // handling is skipped.
            return 0.001f;
        }

        return base.TakeDamage(damage);
    }

    // 需要override，因为修改技能ui刷新
    public override int SkillIndexToType(int index)
    {
        // Index 1 maps to Refraction and every other index maps to Warp.
        if (index == (int)SillTypeList.refaction) return (int)HeroSkill.Refraction;
        return (int)HeroSkill.Warp;
    }

    // 需要override，因为修改技能ui刷新
    public override float GetSkillTotalTime(HeroSkill heroSkillName)
    {
        // Only refraction has a duration: the table LastTime plus the first matching equipment
        // Duration. Warp gives 0.
        if (heroSkillName == HeroSkill.Refraction)
        {
            float lastTime = 0;
            foreach (EquipmentInfo element in EquipmentPackage.GetInfoList())
            {
                if (element.EquipAffectHeroSkill == (int)HeroSkill.Refraction)
                {
                    lastTime = lastTime + element.Duration;
                    break;
                }
            }
            return CharacterDefineData.Instance.Manager.NinjaSkillRefractionPropertyData.GetPropertyByKeyName(HeroLevel).LastTime + lastTime;
        }
        return 0;
    }

    public override float GetSkillRestTime(HeroSkill heroSkillName)
    {
        if (heroSkillName == HeroSkill.Refraction && lastSkill != null)
        {
            // Remaining time is the total minus the seconds since the cast. With a total of 10, a
            // cast at second 3600 and a current second of 3604, it gives 6. Once the elapsed time
            // passes the total, the result goes below zero.
            return GetSkillTotalTime(heroSkillName) - (TimerManager.GetSecondFromTodayDateTime() - lastSkillTime);
        }
        return 0;
    }

    protected override void onMoveToUseSkill(Vector3 pos, int typeIndex)
    {
        // Any earlier highlight is removed before a new target is shown.
        clearLastWarpDestBuildEffect();

        if (typeIndex == (int)SillTypeList.warp && warpDestBuild == null) //只有当移动到非建筑点的时候才显示
        {
            // For a warp to open ground, a range ring with an XZ range of 1 is shown at the target
            // point.
            getRangeWarp().Show();
            getRangeWarp().SetXZRange(1f);
            getRangeWarp().gameObject.transform.position = pos;
            IsrangeWarpAcitve = true;
        }
        
        if (typeIndex == (int)SillTypeList.warp && warpDestBuild != null)
        {
            warpDestBuild.PlayShaderEffect(BuildingBase.ShaderEffect.Chosen);
            // The building is recorded here so that clearLastWarpDestBuildEffect can end its
            // highlight later.
            lastWarDestBuild = warpDestBuild;
        }
    }

    /// <summary>
    /// Set when the warp ring is shown, so OnNewCommand knows to hide it.
    /// </summary>
    bool IsrangeWarpAcitve = false;

    /// <summary>
    /// The default of -1 means no skill was named, and the ring is hidden just as it is for a warp
    /// cancel.
    /// </summary>
    protected override void onCancelMoveToUseSkill(int typeIndex = -1)
    {
        if (typeIndex == (int)SillTypeList.warp || typeIndex == -1)
        {
            getRangeWarp().Hide();
            IsrangeWarpAcitve = false;
        }
    }

    BuildingBase lastWarDestBuild = null;
    private void clearLastWarpDestBuildEffect()
    {
        // A building that is destroyed or at level 0 is skipped, and the reference to it is kept.
        if (lastWarDestBuild != null && !lastWarDestBuild.IsDestroyedOrLevel0())
        {
            lastWarDestBuild.PlayShaderEffectEnd(BuildingBase.ShaderEffect.Chosen);
            lastWarDestBuild = null;
        }
    }

    // 初始化这个工程师是由一个ninjiaState来实现一个内部状态的
    BuildingBase warpDestBuild;
    /// <summary>
    /// Written by fixSkillDestPos and read by Update when it creates the SkillWarp. It is also
    /// returned directly for refraction targeting.
    /// </summary>
    Vector3 warpDestPos;

    public override void OnNewCommand(ControllerHero.CommandType type)
    {
        // Every command except MoveToExecSkill ends the target highlight.
        if (type != ControllerHero.CommandType.MoveToExecSkill){
            clearLastWarpDestBuildEffect();
        }
        if (IsrangeWarpAcitve &&  type != ControllerHero.CommandType.MoveToExecSkill)
        {
            // The ring is only hidden, and the flag only cleared, inside an attack scene.
            // Elsewhere the flag stays set.
            SceneAttack attackScene = Level.Instance.gameScene as SceneAttack;
            if (attackScene != null)
            {
                IsrangeWarpAcitve = false;
                getRangeWarp().Hide();
            }
        }
    }

    public override bool OnSelectSkill(SkillInfo info, out string hintText)
    {
        hintText = null;
        // The hint text comes from the base first. For a warp it is replaced with the localized
        // tip and the method returns true. Any other skill keeps the base's text and returns
        // false, whatever the base returned.
        base.OnSelectSkill(info, out hintText);
        if (info.heroSkillType == (int)HeroSkill.Warp)
        {
            hintText = Localization.instance.Get("BATTLE_TIPS_8");
            return true;
        }

        return false;
    }

    // 用来存储上一次的技能信息
    SkillRefaction lastSkill;
    /// <summary>
    /// Seconds read from TimerManager at the moment refraction was cast. Together with lastSkill,
    /// it drives GetSkillRestTime.
    /// </summary>
    long lastSkillTime;
}
