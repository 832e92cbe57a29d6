using UnityEngine;

public class ParticalLifeTimeController : MonoBehaviour {

	public ParticleSystem ps;
	public bool IsDestroyParticleWhenEnd = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// Clears particles that are still alive once playback time reaches the system's duration.
		if(IsDestroyParticleWhenEnd && ps.time >= ps.duration && ps.IsAlive(true))
		{
			ps.Clear();
		}
	}
}
