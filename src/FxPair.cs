/*
 * Holds an effect object and its particle system together.
 */
using UnityEngine;

class FxPair
{
    public GameObject effect;
    public ParticleSystem ps;

    public FxPair(GameObject e, ParticleSystem p)
    {
        effect = e;
        ps = p;
    }
}
