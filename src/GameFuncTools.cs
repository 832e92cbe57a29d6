/*
 * Converts play time, experience and resources into crystal counts, and works out how much of a
 * building's stored resource a lost battle gives up. Each crystal helper reads its coefficient row
 * from the definition data and feeds it to FuncToken, which divides the amount by the rate curve
 * computed in Coef. GetLootResource applies the preserved percentage, caps storage buildings, and
 * scales mines and storages by a multiplier looked up from the level difference.
 */
using AutoGenerate.Data;
using AutoGenerate.Type;
using UnityEngine;

class GameFuncTools
{

    public static float Coef( float x, float CoefTimeInitial, float CoefTimeDelta, float CoefTimeThreshold)
    {
        // This guard only catches a denominator of exactly zero; in that case the curve falls back
        // to its starting value instead of dividing by zero.
        if ( CoefTimeThreshold + x ==0)
        {
            return CoefTimeInitial;
        }
        // Starts at CoefTimeInitial when x is 0 and moves toward CoefTimeInitial + CoefTimeDelta
        // as x grows; at x equal to CoefTimeThreshold, half of the delta is added. Example:
        // initial 2, delta 4, threshold 10 and x 10 give 2 + 40/20 = 4.
        var ret = CoefTimeInitial + CoefTimeDelta*x/(CoefTimeThreshold + x);
        return ret;
    }

    //----------计算兑换代币
    public static int FuncToken(float x,float CoefTimeInitial,float CoefTimeDelta,float CoefTimeThreshold)
    {
        // The amount is divided by the rate from Coef and rounded down. With the numbers above, 10
        // / 4 gives 2 crystals.
        var ret = Mathf.FloorToInt(x / Coef(x, CoefTimeInitial, CoefTimeDelta, CoefTimeThreshold));
        // A zero or negative result is raised to 1, so every exchange yields at least one crystal.
        if (ret <= 0)
        {
            ret = 1;
        }                                
        return ret;
    }

    /// <summary>
    /// The time, experience and resource variants share one curve and differ only in which
    /// TokenExchangeType row they read.
    /// </summary>
    public static int GetCrystalByTime(float min)
    {
        TokenExchangeRulesProperty tokenExchange =
            CharacterDefineData.Instance.Manager.TokenExchangeRulesPropertyData.GetPropertyByKeyName(TokenExchangeType.
                TokenExchangeTime);
        return FuncToken(min, tokenExchange.CoefInitial, tokenExchange.CoefDelta, tokenExchange.CoefThreshold);
    }

    public static int GetCrystalByExp(int  exp)
    {
        TokenExchangeRulesProperty tokenExchange =
            CharacterDefineData.Instance.Manager.TokenExchangeRulesPropertyData.GetPropertyByKeyName(TokenExchangeType.
                TokenExchangeEXP);
        return FuncToken(exp, tokenExchange.CoefInitial, tokenExchange.CoefDelta, tokenExchange.CoefThreshold);
    }

    public static int GetCrystalByResource(int resource)
    {
        TokenExchangeRulesProperty tokenExchange =
            CharacterDefineData.Instance.Manager.TokenExchangeRulesPropertyData.GetPropertyByKeyName(TokenExchangeType.
                TokenExchangeResource);
        return FuncToken(resource, tokenExchange.CoefInitial, tokenExchange.CoefDelta, tokenExchange.CoefThreshold);
    }


    //--------------战斗失败的资源数量
    public static int GetLootResource(BuildingType buildingType, int resource, int diffBaseLv)
    {
        switch (buildingType)
        {
            case BuildingType.Main:
                {
                    LootCoefProperty lostCoef = CharacterDefineData.Instance.Manager.LootCoefPropertyData.GetPropertyByKeyName(buildingType);
                    // Level difference plays no part here. Only the share above the preserved
                    // percentage is lootable, and the int cast truncates it toward zero.
                    return (int)(resource * (1f - lostCoef.PercentagePreserve));
                }
            case BuildingType.GoldMine:
            case BuildingType.ManaSource:
                {
                    var lostCoef = CharacterDefineData.Instance.Manager.LootCoefPropertyData.GetPropertyByKeyName(buildingType);
                    float loopMapMultiplier = LootMapMultiplier(diffBaseLv);
                    return (int)(resource * (1f - lostCoef.PercentagePreserve)*loopMapMultiplier);
                }
            case BuildingType.GoldStorage:
            case BuildingType.ManaStorage:
                {
                    var lostCoef = CharacterDefineData.Instance.Manager.LootCoefPropertyData.GetPropertyByKeyName(buildingType);
                    float loopMapMultiplier = LootMapMultiplier(diffBaseLv);
                    // The cap applies before the multiplier. Example: resource 1000, preserve 0.2,
                    // ceiling 500 and multiplier 1.5 give min(800, 500) * 1.5 = 750.
                    return (int)(Mathf.Min(resource * (1f - lostCoef.PercentagePreserve), lostCoef.ResourceCeiling) * loopMapMultiplier);
                }
                    
            default:
                // Any other building type returns the full amount unchanged.
                return resource;
        }
    }

    #region -------战利品-关卡倍数

    /// <summary>
    /// The lookup assumes the list is in ascending DiffBaseLV order. An empty list gives 0 and a
    /// single entry always applies. Levels at or beyond either end clamp to the first or last
    /// entry.
    /// </summary>
    private static float LootMapMultiplier(int diffLv)
    {
        var MapMulList = CharacterDefineData.Instance.Manager.LootMapMultiplierPropertyData.LootMapMultiplierPropertyList;
        if (MapMulList.Count <= 0)
        {
            return 0;
        }
        if (MapMulList.Count == 1)
        {
            return MapMulList[0].Multiplier;
        }
        if (MapMulList.Count > 1)
        {
            if (diffLv <= MapMulList[0].DiffBaseLV)
            {
                return MapMulList[0].Multiplier;
            }
            if (diffLv >= MapMulList[MapMulList.Count - 1].DiffBaseLV)
            {
                return MapMulList[MapMulList.Count - 1].Multiplier;
            }
        }

        // Picks the entry whose range (previous level, own level] contains diffLv. With levels -2,
        // 0, 3, a diffLv of 1 falls in (0, 3] and takes the third multiplier.
        for (int i = 0; i < MapMulList.Count - 1; i++)
        {
            int key = MapMulList[i].DiffBaseLV;
            int keyp1 = MapMulList[i + 1].DiffBaseLV;
            if (diffLv > key && diffLv <= keyp1)
            {
                return MapMulList[i + 1].Multiplier;
            }
        }

        // This is reached only when no interval matches, which can happen if the list is not in
        // ascending order.
        return 0;
    }
    #endregion
}
