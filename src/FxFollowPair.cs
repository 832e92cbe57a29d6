/*
 * Pairs an effect with its particle system and parents it under a followed transform.
 */
using UnityEngine;

class FxFollowPair :
    FxPair
{
    public Transform parent;
    public bool isCheckParticle;

    public FxFollowPair(GameObject e, ParticleSystem p, Transform t, bool b) : base(e, p)
    {
        parent = t;
        isCheckParticle = b;
        e.transform.parent = parent; // FX随父节点走
    }
}
