/*
 * Each frame reads up to ten particles and sets the vertical texture scale to the first particle's
 * size, keeping the horizontal scale.
 */
using UnityEngine;

public class ParticleSingleTiling : MonoBehaviour {
	
	public ParticleSystem ps;
	private float _particleSize;
	// Use this for initialization
	void Start () {
	}
	
	void Update () {
		ParticleSystem.Particle[] temp = new ParticleSystem.Particle[10];
		ps.GetParticles(temp);
		float xScale = ps.renderer.material.mainTextureScale.x;
		
		ps.renderer.material.SetTextureScale("_MainTex", new Vector2(xScale, temp[0].size));
	}
}
