using UnityEngine;

/// <summary>
/// A labelled bar: description shows the label with the value suffix, processBar the fill, and
/// plusBar (optional) a bonus segment drawn from the current value up to current plus bonus.
/// </summary>
[AddComponentMenu("UI/Items/ItemProgressBar")]
public class ItemProgressBar : ItemBase
{
    /// <summary>
    /// Time fills with the part already passed (cur is the time left); the others fill with
    /// cur/max.
    /// </summary>
    public enum ProgressType
    {
        Common,
        HP,
        Money,
        Time,
    }

    /// <summary>
    /// What follows the label: the current value, "current/max", the current value only while max
    /// still sets the fill (CalcOnly), or nothing.
    /// </summary>
    public enum TextSuffixFormat
    {
        Current,
        CurrentMax,
        CurrentMaxCalcOnly,
        Empty,
    }

    /// <summary>
    /// Seconds a bar filled without immediately takes to reach its new value.
    /// </summary>
    private const float FillTime = 0.3f;

    public UILabel description;
    public UISlider processBar;
    public UISlider plusBar;
    public UISprite icon;

    private float _targetValue;
    private bool _moving;

    public void FillData(string label, string sprite, int max, int cur, ProgressType progressType, TextSuffixFormat textSuffix = TextSuffixFormat.Current, bool immediately = false)
    {
        FillData2(label, sprite, max, cur, 0f, progressType, textSuffix, immediately);
    }

    public void FillData2(string label, string sprite, float max, float cur, float plus = 0f, ProgressType progressType = ProgressType.Common, TextSuffixFormat textSuffix = TextSuffixFormat.Empty, bool immediately = false)
    {
        if (icon != null && !string.IsNullOrEmpty(sprite))
        {
            icon.spriteName = sprite;
        }
        if (description != null)
        {
            description.text = (label ?? string.Empty) + SuffixText(max, cur, plus, progressType, textSuffix);
        }

        float value;
        if (progressType == ProgressType.Time)
        {
            value = max > 0f ? (max - cur) / max : 1f;
        }
        else
        {
            value = max > 0f ? cur / max : 0f;
        }
        value = Mathf.Clamp01(value);

        if (plusBar != null)
        {
            plusBar.gameObject.SetActive(plus > 0f);
            plusBar.sliderValue = max > 0f ? Mathf.Clamp01((cur + plus) / max) : 0f;
        }
        if (processBar != null)
        {
            _targetValue = value;
            _moving = !immediately && gameObject.activeInHierarchy && processBar.sliderValue != value;
            if (!_moving)
            {
                processBar.sliderValue = value;
            }
        }
    }

    private static string SuffixText(float max, float cur, float plus, ProgressType progressType, TextSuffixFormat textSuffix)
    {
        switch (textSuffix)
        {
        case TextSuffixFormat.Current:
            return ValueText(cur, progressType);
        case TextSuffixFormat.CurrentMax:
            return ValueText(cur, progressType) + "/" + ValueText(max, progressType);
        case TextSuffixFormat.CurrentMaxCalcOnly:
            if (plus > 0f)
            {
                return ValueText(cur, progressType) + "[aaff30]+" + ValueText(plus, progressType) + "[-]";
            }
            return ValueText(cur, progressType);
        default:
            return string.Empty;
        }
    }

    private static string ValueText(float value, ProgressType progressType)
    {
        if (progressType == ProgressType.Time)
        {
            return TimerManager.SecondFormatToString((long)value);
        }
        return value.ToString("0.##");
    }

    private void Update()
    {
        if (!_moving || processBar == null)
        {
            return;
        }
        processBar.sliderValue = Mathf.MoveTowards(processBar.sliderValue, _targetValue, Time.deltaTime / FillTime);
        if (processBar.sliderValue == _targetValue)
        {
            _moving = false;
        }
    }
}
