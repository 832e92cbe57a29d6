/*
 * Rolls equipment drops for a hero from the configuration tables in CharacterDefineData. Init must
 * run first: it builds a table, per drop-rule group, of which required levels have equipment, and
 * the level search reads that table later. Three public methods produce a drop: one always drops,
 * and two first roll a chance from luck and damage. Each then calls getNextDropInfo, which picks a
 * level band, then a weighted equipment type with items in that band, then a weighted item of that
 * type, and wraps it in an EquipmentInfo. Another method only reports an attack drop rate without
 * rolling.
 */
using UnityEngine;
using System.Text;
using AutoGenerate.Data;
using AutoGenerate.Type;

class EquipmentDropRule2nd
{
    public delegate void OnGetDropCallback(EquipmentInfo newEquipment);

    /// <summary>
    /// An item whose RequiredLevel equals this value counts as present at every level, both in the
    /// level table built by Init and in the item filter.
    /// </summary>
    private const int MagicNumberForAlwaysCanDrop = 0;
    private const bool debugMode = false;
    private const bool showLog = false;

    private StringBuilder debugBuffer = new StringBuilder();
    private StringBuilder outDebugBuffer = null;

    /// <summary>
    /// Lazily created single instance; volatile together with the lock in Instance gives the usual
    /// double-checked creation across threads.
    /// </summary>
    private static volatile EquipmentDropRule2nd _instance = null;
    private static readonly object Lock = new object();

    /// <summary>
    /// Indexed first by group index (a rule's position in EquipDropRuleList), then by required
    /// level 0..LevelLimitMax; true means at least one item of that group has that required level.
    /// </summary>
    bool[][] EquipmentGroupEquipmentLevelMap;
    /// <summary>
    /// Maps an EquipType's integer value to its group index; sized one past the rule count so type
    /// values from 1 up to the rule count fit.
    /// </summary>
    int[] EquipTypeToGroupId;

    private EquipmentDropRule2nd()
    {

    }

    public static EquipmentDropRule2nd Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (Lock)
                {
                    if (_instance == null)
                    {
                        _instance = new EquipmentDropRule2nd();
                    }
                }
            }
            return _instance;
        }
    }

    public void SetDebugBuffer(StringBuilder buffer)
    {
        // Keeps the caller's builder reference, not a copy.
        outDebugBuffer = buffer;
    }

    public void Init()
    {
        int levelLimit = CharacterDefineData.Instance.Manager.EquipDropSettingData.EquipDropSettingList[0].LevelLimitMax;
        // Reseeds Unity's shared generator with a value in 0..999 drawn from it, which affects
        // every later Random call, not only drops.
        Random.seed = Random.Range(0, 1000);

        int numberOfEquipmentGroup = CharacterDefineData.Instance.Manager.EquipDropRuleData.EquipDropRuleList.Count;
        EquipmentGroupEquipmentLevelMap = new bool[numberOfEquipmentGroup][];
        EquipTypeToGroupId = new int[numberOfEquipmentGroup + 1]; // +1 for define start with 1

        for(int i = 0; i < numberOfEquipmentGroup; i++)
        {
            // Each row gets LevelLimitMax + 1 slots so a required level can be used directly as
            // the index.
            EquipmentGroupEquipmentLevelMap[i] = new bool[levelLimit + 1]; // same as above reason
        }

        int index = 0;
        foreach (EquipDropRule rule in CharacterDefineData.Instance.Manager.EquipDropRuleData.EquipDropRuleList)
        {
            // A type listed twice keeps its later position; a type value larger than the rule
            // count throws IndexOutOfRangeException.
            EquipTypeToGroupId[(int)rule.EquipType] = index;
            index++;
        }

        foreach(EquipProperty property in CharacterDefineData.Instance.Manager.EquipPropertyData.EquipPropertyList)
        {
            // An item whose type has no rule lands in group 0 through the array's default value; a
            // required level above LevelLimitMax throws.
            EquipmentGroupEquipmentLevelMap[EquipTypeToGroupId[(int)property.EquipType]][property.RequiredLevel] = true;
            // Level-0 items are then also marked at every level 1..levelLimit, so any level band
            // finds their group.
            if (property.RequiredLevel == MagicNumberForAlwaysCanDrop)
            {
                for (int i = 1; i <= levelLimit; i++)
                {
                    EquipmentGroupEquipmentLevelMap[EquipTypeToGroupId[(int)property.EquipType]][i] = true;
                }
            }
        }


    }

    /// <summary>
    /// After Clean, the level search throws NullReferenceException until Init runs again, since it
    /// indexes these arrays.
    /// </summary>
    public void Clean()
    {
        EquipmentGroupEquipmentLevelMap = null;
        EquipTypeToGroupId = null;
    }

    /// <summary>
    /// No chance roll here, so it always returns a new item and passes that same object to the
    /// callback, if given, before returning it.
    /// </summary>
    public EquipmentInfo getNextDrop(int currentHeroLevel, float addationLuck, OnGetDropCallback callback)
    {
        EquipmentInfo newEquipment = getNextDropInfo(addationLuck, currentHeroLevel);

        if (callback != null)
        {
            callback(newEquipment);
        }
        return newEquipment;

    }

    /// <summary>
    /// Luck up to 1000 scales by sqrt(luck) * 0.028; above that the curve uses the value at 800
    /// plus 0.2 * x/(1+x) with x = (luck - 800) * 0.005. The 0.25 floor plus the luck share is then
    /// scaled by damage and p_army. Example: luck 400, damage 1, attacker city 10, defender city 5
    /// gives (0.25 + 0.75 * 0.56) * 0.5 = 0.335. The result is not clamped to 1.
    /// </summary>
    public float getDropRateInAttack(int currentHeroLevel, float addationLuck, float overallDamage, int cityLevelAttacker, int cityLevelDefender)
    {
        float systemMustDrop = 0.25f;
        float c = overallDamage;
        float d = addationLuck;
        // Defender-to-attacker city level ratio capped at 1, so attacking a lower-level city
        // lowers the rate and a higher one gives no bonus.
        float p_army = Mathf.Min((float)cityLevelDefender / (float)cityLevelAttacker, 1.0f);
        float b = 1000.0f;

        double result;
        if (d <= b)
        {
            result = (systemMustDrop + (1.0f - systemMustDrop) * (Mathf.Sqrt(d) * 0.028f)) * c * p_army;
        }
        else
        {
            result = (systemMustDrop + (1.0f - systemMustDrop) *
                                      (Mathf.Sqrt(800) * 0.028 + 0.2 * ((d - 800) * 0.005 / (1 + (d - 800) * 0.005)))) * c * p_army;
        }
        return (float)result;
    }

    /// <summary>
    /// Chance e = (0.25 + 0.75 * L/(1+L)) * p_army * damage with L = luck * 0.005, clamped to 1.
    /// Example: luck 200 gives L = 1, luck share 0.5, e = 0.625 at damage 1 and equal city levels.
    /// Returns null when the roll fails, and the callback is then not called.
    /// </summary>
    public EquipmentInfo getNextDropWithAttack(int currentHeroLevel, float addationLuck, 
        float overallDamage, int cityLevelAttacker, int cityLevelDefender, 
        OnGetDropCallback callback) 
    {
        float a = 0.25f;

        float c = overallDamage;
        float d = addationLuck;
        float p_army = Mathf.Min((float)cityLevelDefender / (float)cityLevelAttacker, 1.0f);

        float e =
            (a + (1.0f - a) *
             (d * 0.005f/(1+d*0.005f))) * p_army * c; //y = ax/(1+ax)
        e = Mathf.Min(1.0f, e);

        float rand = Random.Range(0.0f, 1.0f);
        // Unity's float Random.Range includes both ends, so e = 1 always drops and e = 0 drops
        // only on an exact 0 roll.
        bool canDrop = rand <= e;
        if (canDrop)
        {

            EquipmentInfo newEquipment = getNextDropInfo(addationLuck, currentHeroLevel);

            if (callback != null)
            {
                callback(newEquipment);
            }

            return newEquipment;
        }
        return null;
    }

    /// <summary>
    /// Same roll as getNextDropWithAttack, but without the city-level factor: p_army is fixed at 1.
    /// </summary>
    public EquipmentInfo getNextDropWithDefine(int currentHeroLevel, float addationLuck,
        float overallDamage,  OnGetDropCallback callback)
    {
        float a = 0.25f;

        float c = overallDamage;
        float d = addationLuck;
        float p_army = 1.0f;

        float e =
            (a + (1.0f - a) *
             (d * 0.005f / (1 + d * 0.005f))) * p_army * c; //y = ax/(1+ax)
        e = Mathf.Min(1.0f, e);

        float rand = Random.Range(0.0f, 1.0f);
        bool canDrop = rand <= e;
        if (canDrop)
        {

            EquipmentInfo newEquipment = getNextDropInfo(addationLuck, currentHeroLevel);

            if (callback != null)
            {
                callback(newEquipment);
            }

            return newEquipment;
        }
        return null;
    }

    /// <summary>
    /// Appends one CRLF-started, comma-separated record; DebugRecordGenerateLeveLog writes
    /// comma-led fields that can continue the same line.
    /// </summary>
    private void DebugRecordCanDropLog(StringBuilder buffer,float a, float b, float l, float c, float rand, float loot, bool result)
    {
        buffer.Append("\r\n" + a + ", "
                            + b + ", "
                            + l + ", "
                            + c + ", "
                            + rand + ", "
                            + loot + ", "
                            + result);
    }

    /// <summary>
    /// postiveK = min(RateLuckMax, sqrt(luck) * 0.01) moves weight from the low band to the middle
    /// band; lower weights the low band, higher the middle band and normal the high band, and the
    /// three always sum to 1.0. Example: luck 100 gives k = 0.1, so 0.3, 0.65 and 0.05. Once k
    /// exceeds 0.4 the low weight is negative and that band is never chosen.
    /// </summary>
    private EquipmentInfo getNextDropInfo(float addationLuck, int currentHeroLevel)
    {
        int currentLevel = currentHeroLevel;
        float y = addationLuck;

        int rateLuckMax = CharacterDefineData.Instance.Manager.EquipDropSettingData.EquipDropSettingList[0].RateLuckMax;
        int levelRange = CharacterDefineData.Instance.Manager.EquipDropSettingData.EquipDropSettingList[0].LevelRange;
        int rangeBDownMin = CharacterDefineData.Instance.Manager.EquipDropSettingData.EquipDropSettingList[0].RangeBDownMin;
        int rangeBUpMax = CharacterDefineData.Instance.Manager.EquipDropSettingData.EquipDropSettingList[0].RangeBUpMax;
        int rangeCAdjust = CharacterDefineData.Instance.Manager.EquipDropSettingData.EquipDropSettingList[0].RangeCAdjust;
        int levelLimit = CharacterDefineData.Instance.Manager.EquipDropSettingData.EquipDropSettingList[0].LevelLimitMax;

        float postiveK = Mathf.Min(rateLuckMax, Mathf.Sqrt(y) * 0.01f);
        float lower = 0.4f - postiveK;
        float higher = 0.55f + postiveK;
        float normal = 0.05f;
        float totalRate = lower
                           + higher
                           + normal;

        float rateRad = Random.Range(0.0f, totalRate);

        int levelMin;
        int levelMax;
        int lowOrHigh = 0; // for more debug message

        // Example with hero level 20 and LevelRange 3: low band 1..16, middle 17..23, high from 24
        // up to 23 + RangeCAdjust, each then clamped by the setting limits.
        if (rateRad < lower)
        {
            lowOrHigh = -10;
            levelMin = 1;
            // At low hero levels this band collapses to level 1 alone instead of becoming empty.
            levelMax = currentLevel - levelRange - 1;
            if (levelMax < 1)
            {
                levelMax = 1;
            }
        }
        else if (rateRad < higher + lower)
        {
            levelMin = currentLevel - levelRange;
            if (levelMin < 1)
            {
                levelMin = 1;
            }
            // Caps the lower edge at RangeBDownMin, so at high hero levels the middle band still
            // reaches down to that level.
            if (levelMin > rangeBDownMin)
            {
                levelMin = rangeBDownMin;
            }
            levelMax = currentLevel + levelRange;
            if (levelMax > rangeBUpMax)
            {
                levelMax = rangeBUpMax;
            }
        }
        else
        {
            lowOrHigh = 10;
            levelMin = currentLevel + levelRange + 1;
            // The high band starts just above the middle band's cap; if levelMax ends below
            // levelMin the band is empty, no group matches, and group selection falls back to
            // AddLuckType.
            if (levelMin > rangeBUpMax+1)
            {
                levelMin = rangeBUpMax+1;
            }
            levelMax = currentLevel + levelRange + rangeCAdjust;
            if (levelMax > levelLimit)
            {
                levelMax = levelLimit;
            }
        }

        // Returns an EquipType value, not a group index, which is why it is cast back to EquipType
        // for the item pick.
        int selectEquipmentGroup = getGroupIdByLevelRequist(levelMin, levelMax);
        EquipName selectedEquipment =
            getEquipmentNameByLevelRequist((EquipType)selectEquipmentGroup, levelMin, levelMax);

        EquipmentInfo newEquipment = new EquipmentInfo();
        newEquipment.fillByName((int)selectedEquipment);

        return newEquipment;
    }

    private void DebugRecordGenerateLeveLog(StringBuilder buffer, float k_l, float toLowerRate, float toNormalRate, float toHigherRate,
            float totalRate, float rad, int lowOrHigh, int levelMin, int levelMax)
    {
        buffer.Append(", k_l: " + k_l
                            + ", toLowerRate: " + toLowerRate
                            + ", toNormalRate: " + toNormalRate
                            + ", toHigherRate: " + toHigherRate
                            + ", totalRate: " + totalRate
                            + ", rad: " + rad
                            + ", lowOrHigh: " + lowOrHigh
                            + ", levelMin: " + levelMin
                            + ", levelMax: " + levelMax);
    }

    /// <summary>
    /// One-pass weighted pick among items of this type whose required level is in the band or is 0:
    /// each match adds its weight to the running total and replaces the current choice with chance
    /// weight/total, leaving each match chosen in proportion to its weight. Example: weights 2 then
    /// 3 keep the first with chance 2/5 and the second 3/5. With no match it returns
    /// accurate_watch.
    /// </summary>
    private EquipName getEquipmentNameByLevelRequist(EquipType equipmentType, int levelMin, int levelMax)
    {
        int weightLimit = 0;
        EquipName selectedEquipment = EquipName.accurate_watch;
        foreach (EquipProperty property in CharacterDefineData.Instance.Manager.EquipPropertyData.EquipPropertyList)
        {
            if (property.EquipType == equipmentType)
            {
                if ((property.RequiredLevel >= levelMin && property.RequiredLevel <= levelMax) ||
                    property.RequiredLevel == MagicNumberForAlwaysCanDrop)
                {
                    weightLimit = weightLimit + property.Weight;
                    int rand = Random.Range(0, weightLimit);
                    if (rand < property.Weight)
                    {
                        selectedEquipment = property.EquipName;
                    }
                }
            }
        }

        return selectedEquipment;
    }

    /// <summary>
    /// Same one-pass weighted pick over drop rules, limited by the level table to groups with an
    /// item in the band; returns AddLuckType when none qualifies.
    /// </summary>
    private int getGroupIdByLevelRequist(int levelMin, int levelMax)
    {
        int weightLimit = 0;
        EquipType selectedEquipment = EquipType.AddLuckType;
        foreach (EquipDropRule equipDropRule in CharacterDefineData.Instance.Manager.EquipDropRuleData.EquipDropRuleList)
        {
            if (isGroupContainRangeLevelEquipment((int)equipDropRule.EquipType, levelMin, levelMax))
            {
                weightLimit = weightLimit + equipDropRule.Weight;
                int rand = Random.Range(0, weightLimit);
                if (rand < equipDropRule.Weight)
                {
                    selectedEquipment = equipDropRule.EquipType;
                }
            }
        }
        return (int)selectedEquipment;
    }

    /// <summary>
    /// Scans the group's row from levelMin to levelMax and returns true at the first marked level.
    /// Levels past LevelLimitMax lie outside the row, so the scan logs a warning there and returns
    /// false unless a lower level already matched.
    /// </summary>
    private bool isGroupContainRangeLevelEquipment(int equipmentType, int levelMin, int levelMax)
    {
        for (int i = levelMin; i <= levelMax; i++)
        {
            if (EquipmentGroupEquipmentLevelMap[EquipTypeToGroupId[equipmentType]].Length <= i)
            {
                Debug.LogWarning("isGroupContainRangeLevelEquipment out of range len " + 
                    EquipmentGroupEquipmentLevelMap[EquipTypeToGroupId[equipmentType]].Length+
                    ", levelMin " + levelMin + ", levelMax " + levelMax);
                break;
            }
            if (EquipmentGroupEquipmentLevelMap[EquipTypeToGroupId[equipmentType]][i])
            {
                return true;
            }
        }
        return false;
    }
}
