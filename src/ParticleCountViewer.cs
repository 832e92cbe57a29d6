/*
 * On enable, gathers the particle systems of this object and all its descendants, including its
 * own. It attaches a viewer to each that lacks one, so every level reports counts. Each frame it
 * records its own particle count and the sum over the gathered systems.
 */
using System;
using System.Collections;
using UnityEngine;

public class ParticleCountViewer : MonoBehaviour
{
	public int ThisParticleCount;
	public int TotalParticleCount;
	ArrayList _childEmitters;
	
	void OnEnable()
	{
		if(_childEmitters == null)  _childEmitters = new ArrayList();
		_childEmitters.Clear();
		EmitUtility.TravleChildForEmitter(transform, _childEmitters);
		Debug.Log("_childEmitters has :" + _childEmitters.Count);
		foreach(ParticleSystem pEmitter in _childEmitters)
		{
			if(pEmitter.gameObject.GetComponent<ParticleCountViewer>() == null)
				pEmitter.gameObject.AddComponent<ParticleCountViewer>();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{	
		if(particleSystem != null)
		{
			ThisParticleCount = particleSystem.particleCount;
		}
		TotalParticleCount = 0;
		foreach(ParticleSystem pEmitter in _childEmitters)
		{
			TotalParticleCount += pEmitter.particleCount;
		}
	}
}
