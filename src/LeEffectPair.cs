/*
 * Holds an effect object alongside a LeEffectAnimation reference.
 */
using UnityEngine;

class LeEffectPair
{
    public GameObject effect; // 特效挂载的Object
    public LeEffectAnimation le;

    public LeEffectPair(GameObject e, LeEffectAnimation l)
    {
        effect = e;
        le = l;
    }
}
