using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the scene's effect objects. One-shot effects (AddFx, AddFollowFx) are destroyed when
/// their particles end; preloaded effects are made once per scene (AddPreloadFx) and handed out
/// again by RequestAPreloadFx, reusing the oldest copy when all are busy.
/// </summary>
class FxPool
{
    public enum PreLoadFxName
    {
        hit,
        hit_aircraft,
        hit_dragon,
        hit_tank,
        mage_hit,
        prist_hit,
        swordman_hit,
        ninjia_hit,
        LastHit,
        Target,
        dust,
        destroyed,
        destroyed_wall,
        destroyed_trap,
        destroyed_heavytrap,
        Collect_gold,
        Collect_mana,
        dropSoldier,
        soldier_death,
        tank_death,
        golem_death,
        bomb_boom,
        canon_start,
        arrow_start,
        tank_start,
        cannonBullet_hit,
        arrowBullet_hit,
        bowBullet_hit,
        aABullet_hit,
        frostBullet_hit,
        Blizzard,
        Blizzard_ground,
        Blizzard_start,
        Frost_start,
        Energywave,
        Command_start,
        Wrap_start,
        Wrap_end,
        Refraction_start,
        Refraction_end,
        Teleport_start,
        Gaurdian_start,
        Gaurdian_end,
    }

    /// <summary>
    /// A one-shot effect whose particles report nothing is removed after this many seconds.
    /// </summary>
    private const float MaxFxLifeTime = 5.0f;

    private static FxPool _instance;
    public static FxPool Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FxPool();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The scene's cloud layer; ScreenDrag fades it with the camera zoom.
    /// </summary>
    public Renderer Cloud;

    private readonly List<FxPair> _fxList = new List<FxPair>();
    private readonly Dictionary<FxPair, float> _fxStartTime = new Dictionary<FxPair, float>();
    private readonly Dictionary<PreLoadFxName, List<FxPair>> _preloadFx = new Dictionary<PreLoadFxName, List<FxPair>>();
    private readonly Dictionary<PreLoadFxName, int> _nextPreloadFx = new Dictionary<PreLoadFxName, int>();
    private readonly HashSet<PreLoadFxName> _manualReleaseFx = new HashSet<PreLoadFxName>();

    private FxPool()
    {
    }

    public void AddFx(GameObject fx)
    {
        if (fx == null)
            return;
        Add(new FxPair(fx, fx.GetComponentInChildren<ParticleSystem>()));
    }

    /// <summary>
    /// The effect is parented to parent and ends with it; with isCheckParticle it also ends when its
    /// particles do.
    /// </summary>
    public void AddFollowFx(GameObject fx, Transform parent, bool isCheckParticle)
    {
        if (fx == null)
            return;
        Add(new FxFollowPair(fx, fx.GetComponentInChildren<ParticleSystem>(), parent, isCheckParticle));
    }

    private void Add(FxPair pair)
    {
        _fxList.Add(pair);
        _fxStartTime[pair] = Time.time;
    }

    /// <summary>
    /// Makes sure count hidden copies of the effect exist. A manualRelease effect stays on until
    /// its user hides it or calls ClearPreloadFx.
    /// </summary>
    public void AddPreloadFx(PreLoadFxName fxName, int count, bool manualRelease = false)
    {
        List<FxPair> list;
        if (!_preloadFx.TryGetValue(fxName, out list))
        {
            list = new List<FxPair>();
            _preloadFx[fxName] = list;
            _nextPreloadFx[fxName] = 0;
        }
        if (manualRelease)
        {
            _manualReleaseFx.Add(fxName);
        }

        GameObject prefab = Resources.Load(GetFxPath(fxName)) as GameObject;
        if (prefab == null)
            return;
        while (list.Count < count)
        {
            GameObject fx = Object.Instantiate(prefab) as GameObject;
            // The particles are looked up while the copy is active: an inactive one finds none.
            list.Add(new FxPair(fx, fx.GetComponentInChildren<ParticleSystem>()));
            fx.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Always gives a pair; its effect is null when the effect was not preloaded.
    /// </summary>
    public void RequestAPreloadFx(PreLoadFxName fxName, out FxPair fx, Transform parent = null)
    {
        fx = null;
        List<FxPair> list;
        if (_preloadFx.TryGetValue(fxName, out list) && list.Count > 0)
        {
            fx = list.Find(tmp => tmp.effect != null && !tmp.effect.activeSelf);
            if (fx == null)
            {
                // All copies are showing: the oldest handed out is restarted.
                int next = _nextPreloadFx[fxName] % list.Count;
                fx = list[next];
                _nextPreloadFx[fxName] = next + 1;
            }
        }
        if (fx == null || fx.effect == null)
        {
            fx = new FxPair(null, null);
            return;
        }

        fx.effect.transform.parent = parent;
        if (parent != null)
        {
            fx.effect.transform.localPosition = Vector3.zero;
        }
        fx.effect.SetActiveRecursively(true);
        if (fx.ps != null)
        {
            fx.ps.Clear(true);
            fx.ps.Play(true);
        }
        _fxStartTime[fx] = Time.time;
    }

    public void ClearPreloadFx(PreLoadFxName fxName)
    {
        List<FxPair> list;
        if (!_preloadFx.TryGetValue(fxName, out list))
            return;
        foreach (FxPair fx in list)
        {
            Release(fx);
        }
    }

    public void ClearPool()
    {
        foreach (FxPair fx in _fxList)
        {
            if (fx.effect != null)
                Object.Destroy(fx.effect);
        }
        foreach (List<FxPair> list in _preloadFx.Values)
        {
            foreach (FxPair fx in list)
            {
                if (fx.effect != null)
                    Object.Destroy(fx.effect);
            }
        }
        _fxList.Clear();
        _fxStartTime.Clear();
        _preloadFx.Clear();
        _nextPreloadFx.Clear();
        _manualReleaseFx.Clear();
        Cloud = null;
    }

    public void Update()
    {
        for (int i = _fxList.Count - 1; i >= 0; i--)
        {
            FxPair fx = _fxList[i];
            FxFollowPair follow = fx as FxFollowPair;
            bool end;
            if (follow != null)
            {
                end = follow.parent == null || (follow.isCheckParticle && IsFinished(fx));
            }
            else
            {
                end = IsFinished(fx);
            }
            if (end)
            {
                if (fx.effect != null)
                    Object.Destroy(fx.effect);
                _fxList.RemoveAt(i);
                _fxStartTime.Remove(fx);
            }
        }

        foreach (KeyValuePair<PreLoadFxName, List<FxPair>> pair in _preloadFx)
        {
            if (_manualReleaseFx.Contains(pair.Key))
                continue;
            foreach (FxPair fx in pair.Value)
            {
                if (fx.effect != null && fx.effect.activeSelf && IsFinished(fx))
                {
                    Release(fx);
                }
            }
        }
    }

    private bool IsFinished(FxPair fx)
    {
        if (fx.effect == null)
            return true;
        float startTime;
        if (_fxStartTime.TryGetValue(fx, out startTime) && Time.time - startTime > MaxFxLifeTime)
            return true;
        return fx.ps != null && !fx.ps.IsAlive(true);
    }

    /// <summary>
    /// Hides a preloaded copy and takes it off whatever it followed.
    /// </summary>
    private void Release(FxPair fx)
    {
        if (fx.effect == null)
            return;
        if (fx.ps != null)
        {
            fx.ps.Stop(true);
        }
        fx.effect.transform.parent = null;
        fx.effect.SetActiveRecursively(false);
        _fxStartTime.Remove(fx);
    }

    private static string GetFxPath(PreLoadFxName fxName)
    {
        string name = fxName.ToString();
        if (name.EndsWith("Bullet_hit") || name == "canon_start" || name == "arrow_start" || name == "tank_start")
            return "Unit/Bullets/Fx/" + name;
        if (name.StartsWith("destroyed") || name.StartsWith("Collect_") || name == "dust")
            return "Building/Fx/" + name;
        return "Skill/Fx/" + name;
    }
}
