/*
 * Records the transform's starting local scale on Init; its adjust step does nothing.
 */
using UnityEngine;


public class ItemSpriteAdjuster: ItemAdjusterBase
{
    private Vector3 _oldScale;
    protected override void Init()
    {
        base.Init();
        this._oldScale = this.transform.localScale;
    }

    public override void StartAdjust()
    {
    }
}
