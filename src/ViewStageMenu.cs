using System.Collections.Generic;
using AutoGenerate.Data;
using UnityEngine;

/// <summary>
/// The battle menu: FindButton searches another player's base to attack (the search costs gold),
/// and stageButtons are the single-player stages in table order. A stage opens once a stage that
/// leads to it (NextLevel) is finished; the first stage is always open. Its label shows the stars
/// won there (of 3).
/// </summary>
[AddComponentMenu("UI/Views/ViewStageMenu")]
class ViewStageMenu : ViewBase
{
    public ItemButton FindButton;
    public UILabel FindCost;
    public ItemButton[] stageButtons;

    protected override void Init()
    {
        base.Init();
        FindButton.SetBtnCallback(0, OnFind);
    }

    public override void RefreshView()
    {
        base.RefreshView();
        FindCost.text = BattleLogManager.GetMatchCost().ToString();

        List<PVEConfigs> stages = CharacterDefineData.Instance.Manager.PVEConfigsData.PVEConfigsList;
        var opened = new HashSet<int>();
        if (stages.Count > 0)
        {
            opened.Add(stages[0].LevelID);
        }
        foreach (PVEConfigs stage in stages)
        {
            if (stage.NextLevel != null && GetStageInfo(stage) != null && GetStageInfo(stage).IsFinish)
            {
                foreach (int next in stage.NextLevel)
                {
                    opened.Add(next);
                }
            }
        }

        for (int i = 0; i < stageButtons.Length; i++)
        {
            bool has = i < stages.Count;
            stageButtons[i].gameObject.SetActive(has);
            if (!has)
            {
                continue;
            }
            PVEConfigs stage = stages[i];
            StageLevelInfo info = GetStageInfo(stage);
            int stars = info != null ? info.StarNumber : 0;
            stageButtons[i].SetBackgoundSprite(stage.levelIcon);
            stageButtons[i].SetLabelText(stage.LevelID + "\n" + stars + "/3");
            stageButtons[i].SetClickEnable(opened.Contains(stage.LevelID));
            stageButtons[i].SetBtnCallback(i, OnStage);
        }
    }

    /// <summary>
    /// The stage's saved progress; stage ids count from 0 where the table's LevelID counts from 1.
    /// </summary>
    private static StageLevelInfo GetStageInfo(PVEConfigs stage)
    {
        return StageLevelSaveData.Instance.GetStageLevelInfo(stage.LevelID - 1);
    }

    private void OnFind(int idx)
    {
        BattleLogManager.Instance.MatchPlayer();
    }

    private void OnStage(int idx)
    {
        PVEConfigs stage = CharacterDefineData.Instance.Manager.PVEConfigsData.PVEConfigsList[idx];
        LevelStageConfig.Pvp = false;
        LevelStageConfig.AttackMapID = stage.LevelID - 1;
        LevelStageConfig.AttackMapName = stage.MapName;
        LevelStageConfig.StageLevelEventID = stage.EventID;
        Level.OnAttack();
    }
}
