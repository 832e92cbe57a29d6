/*
 * Stretches particle length over each cycle: Start records the renderer's base lengthScale, and
 * while the system plays, Update multiplies it by the curve evaluated at time/duration.
 */
using UnityEngine;

public class ParticleLengthScaleControl : MonoBehaviour {

	public ParticleSystem ps;
	public AnimationCurve  lengthScaleCurve;
	private float lengthScale;
	
	void Start () {
	
		if(ps!=null)
		{
			ParticleSystemRenderer pr = ps.renderer as ParticleSystemRenderer;
			lengthScale = pr.lengthScale;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		if(ps!=null && lengthScaleCurve!=null && ps.isPlaying)
		{
			float temp = lengthScaleCurve.Evaluate(ps.time/ps.duration);
			ParticleSystemRenderer pr = ps.renderer as ParticleSystemRenderer;
			pr.lengthScale = lengthScale*temp;	
		}
	}
}
