/*
 * On Start, widens only the X scale for screens wider than the 960 standard, keeping Y and Z from
 * the initial scale.
 */
using UnityEngine;

/// <summary>
/// adjust base on width
/// </summary>
public class ItemTransScaleAdjuster: ItemAdjusterBase
{
    private Vector3 _oldScale;
    protected override void Init()
    {
        base.Init();
        this._oldScale = this.transform.localScale;
    }
    void Start()
    {
        this.Init();

        // Uses the ratio of ScreenAdjustedWidth to 960 only when the screen is wider than 960;
        // otherwise the original X scale is kept.
        float scale = ConfigManager.ScreenAdjustedWidth > StandardWidth ? ConfigManager.ScreenAdjustedWidth / StandardWidth : _oldScale.x;//x比例
        if(UIRoot.IsPadRatios)
        {
            // Pad ratios override the width rule; for example, an original X of 1 becomes 1.125.
            scale = _oldScale.x * 1.125f;
        }

        transform.localScale = new Vector3(scale, _oldScale.y, _oldScale.z);
    }
}
