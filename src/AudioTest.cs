/*
 * Rebuilds the audio pools, then plays "bg_classic" as a sound effect seven times, one every half
 * second, and stops.
 */
using UnityEngine;

public class AudioTest : MonoBehaviour {
	string[] clipNames;
	int idx;
	float timer;	
	bool bplay;
	void Start(){
		AudioManager.Instance.ClearClip();

		clipNames = new string[7];
		for(int i = 0; i < clipNames.Length; ++i)
			clipNames[i] = "bg_classic";
		bplay = true;
	}
	
	void Update () {
		if(!bplay)
		{
			return;
		}
		if(timer > 0) timer -=Time.deltaTime;
		// timer starts at 0, so the first clip plays on the first frame.
		if(timer <=0 ){
			AudioManager.Instance.PlayClip(clipNames[idx],AudioManager.AudioType.sfx, false);
			idx++;
			if(idx < clipNames.Length){
				timer = 0.5f;
			}else{
				bplay = false;
			}
		}
	}
}
