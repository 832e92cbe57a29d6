/*
 * Moves the hero to a fixed logic point in a single update, then queues its own removal from the
 * skill manager, which takes effect after the current update loop. With a target building, the
 * hero is also given that building and the Destroy command. Either way, the hero faces the point,
 * plays the end effect and sound, and hides its warp range.
 */
using UnityEngine;
using AutoGenerate.Data;
using AutoGenerate.Type;

class SkillWarp : SkillBase
{
    private Vector3 destPoint;
    private BuildingBase destBuild;
    /// <summary>
    /// Read from the warp table for the hero's current level on every access.
    /// </summary>
    public int WarpDistance
    {
        get
        {
            return CharacterDefineData.Instance.Manager.NinjaSkillWarpPropertyData.GetPropertyByKeyName(
                                                                            sourceHero.HeroLevel).WarpDistance;
        }
    }

    public SkillWarp(HeroBase source, Vector3 destLogicPoint, BuildingBase destBuild = null)
        : base(source)
    {
        destPoint = destLogicPoint;
        this.destBuild = destBuild;
    }

    public override void Update(float dt)
    {
        sourceHero.SetFaceDir(destPoint - (sourceHero.screenPos));
        if (destBuild != null)
        {
            sourceHero.setLogicPos(destPoint);
            sourceHero.controllerHero.CurrentCommandParm.destBuilding = destBuild;
            sourceHero.controller.Command(ControllerState.CMD.Destroy);
        }
        else
         sourceHero.setLogicPos(destPoint);
        sourceHero.UpdateTopHintPosition();
        sourceHero.PlayPreLoadFx(FxPool.PreLoadFxName.Wrap_end, 2);
        sourceHero.getRangeWarp().Hide();
        AudioManager.Instance.PlayClip("sfx_ninja_skill_1_end", AudioManager.AudioType.sfx, false, true);
        Level.Instance.unitManager.skillUpdateManager.removeInupdateManager(this);
    }
}
