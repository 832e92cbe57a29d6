/*
 * Turns a server BuffMacro into a buff type plus an array of effects and computes how much those
 * effects add to a base value. Each GameBuffEffect contributes original times its rate plus its
 * fixed amount, and it contributes nothing once a count limit is used up. GameBuff sums those
 * contributions over all effects or over the effects with one AffectReason, either as a single
 * total or split into rate and fixed parts.
 */
using System;
using AutoGenerate.Type;
using Message;

public class GameBuff
{
    public BufType bufType;
    public GameBuffEffect[] effects;

    public GameBuff(BuffMacro macro)
    {
        ResetByMacro(macro);
    }

    /// <summary>
    /// Replaces the whole effect set rather than merging it; a null or empty EffectorArray leaves
    /// effects null, and every getter then returns null or 0.
    /// </summary>
    public void ResetByMacro(BuffMacro macro)
    {
        bufType = (BufType)macro.BuffType;
        effects = null;
        if (null != macro.EffectorArray && macro.EffectorArray.Length > 0)
        {
            effects = new GameBuffEffect[macro.EffectorArray.Length];
            for (int i = 0; i < effects.Length; ++i)
            {
                effects[i] = new GameBuffEffect(macro.EffectorArray[i]);
            }
        }
    }

    /// <summary>
    /// Produces text such as "bufType X, effects [2]" followed by one line per effect, or "effects
    /// [0]" when effects is null.
    /// </summary>
    public string GetDebugInfo()
    {
        string str = "bufType " + bufType + ", effects [";
        if (null != effects)
        {
            str += (effects.Length + "]");
            foreach (var effect in effects)
            {
                str += ("\n affectReason " + effect.affectReason + ", " + effect.rateValue + ", " + effect.fixedValue + ", " + effect.remainCount);
            }
        }
        else
        {
            str += "0]";
        }
        return str;
    }

    /// <summary>
    /// Returns the first effect with the given reason; other effects with the same reason are
    /// ignored here but still counted by the summing methods.
    /// </summary>
    public GameBuffEffect GetEffect(AffectReason reason)
    {
        if (null == effects) return null;
        foreach (var effect in effects)
        {
            if (effect.affectReason == reason) return effect;
        }
        return null;
    }

    /// <summary>
    /// Example: original 100 with effects (rate 0.2, fixed 5) and (rate 0, fixed 10) gives 20 + 5 +
    /// 10 = 35.
    /// </summary>
    public float GetTotalEffectValue(float original)
    {
        float value = 0;
        if (null == effects) return value;
        foreach (var effect in effects)
        {
            value += effect.GetTotalEffectValue(original);
        }

        return value;
    }

    /// <summary>
    /// Both out values start at 0, so a buff with no effects reports (0, 0); with the example
    /// above, rateValue is 20 and fixedValue is 15.
    /// </summary>
    public void GetEffectValue(float original, out float rateValue, out float fixedValue)
    {
        rateValue = 0;
        fixedValue = 0;
        if (null == effects) return;
        foreach (var effect in effects)
        {
            rateValue += effect.GetRateEffectValue(original);
            fixedValue += effect.GetFixedEffectValue(original);
        }
    }

    /// <summary>
    /// Like GetTotalEffectValue, but it adds only the effects whose affectReason equals the
    /// argument, so it returns 0 when none match.
    /// </summary>
    public float GetEffectValueWithReason(AffectReason affectReason, float original)
    {
        float value = 0;
        if (null == effects) return value;
        foreach (var effect in effects)
        {
            if (effect.affectReason == affectReason)
                value += effect.GetTotalEffectValue(original);
        }

        return value;
    }

    public void GetEffectValue(AffectReason affectReason, float original, out float rateValue, out float fixedValue)
    {
        rateValue = 0;
        fixedValue = 0;
        if (null == effects) return;
        foreach (var effect in effects)
        {
            if (effect.affectReason == affectReason)
            {
                rateValue += effect.GetRateEffectValue(original);
                fixedValue += effect.GetFixedEffectValue(original);
            }
        }
    }
}

/// <summary>
/// One modifier copied from a BuffEffectorMacro; the getters read remainCount but never decrement
/// it.
/// </summary>
public class GameBuffEffect
{
    public AffectReason affectReason;
    public float rateValue;
    public float fixedValue;
    public bool hasCountLimit;
    public int remainCount;

    public GameBuffEffect(BuffEffectorMacro macro)
    {
        affectReason = (AffectReason)macro.Reason;
        rateValue = macro.RateValue;
        fixedValue = macro.FixedValue;
        hasCountLimit = macro.HasCountLimit;
        remainCount = macro.RemainCount;
    }

    /// <summary>
    /// When hasCountLimit is set and remainCount is 0 or below, the effect yields 0 even if its
    /// rate and fixed amounts are non-zero.
    /// </summary>
    public float GetTotalEffectValue(float original)
    {
        if (hasCountLimit && remainCount <= 0) return 0;
        float value = 0f;
        // Terms with a magnitude at or below float.Epsilon are skipped, which gives the same
        // result as adding them.
        if (Math.Abs(rateValue) > float.Epsilon)
            value += original * rateValue;
        if (Math.Abs(fixedValue) > float.Epsilon)
            value += fixedValue;
        return value;
    }

    public float GetRateEffectValue(float original)
    {
        if (hasCountLimit && remainCount <= 0) return 0;
        float value = 0f;
        if (Math.Abs(rateValue) > float.Epsilon)
            value += original * rateValue;
        return value;
    }

    /// <summary>
    /// original is not used; only fixedValue counts, subject to the same count-limit cut-off.
    /// </summary>
    public float GetFixedEffectValue(float original)
    {
        if (hasCountLimit && remainCount <= 0) return 0;
        float value = 0f;
        if (Math.Abs(fixedValue) > float.Epsilon)
            value += fixedValue;
        return value;
    }
}
