/*
 * Scene for the event game mode that marks itself loaded at once, runs only the base scene logic
 * and overrides saving to do nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AutoGenerate.Type;
using AutoGenerate.Data;
using Navigation;

/// <summary>
/// 协议卡片玩法场景
/// </summary>
class SceneEventCard : SceneBase
{
    bool _bGameOver;
    public SceneEventCard()
    {
    }

    public override IEnumerator Load()
    {
        // The load flag is set before the short wait, so the scene already counts as loaded during
        // it.
        _bLoadComplete = true;
        yield return new WaitForSeconds(0.1f);
    }
    public override void Init()
    {
        base.Init();
    }

    public override GameModeType GameMode
    {
        get
        {
            return GameModeType.Event;
        }
    }

    public override void Run(float dt)
    {
        base.Run(dt);
    }

    public override void SaveRecord(bool ignoreEventRunCheck = false)
    {
        
    }
}
