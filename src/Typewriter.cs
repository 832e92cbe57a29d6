/*
 * Reveals a UILabel's string progressively at a set characters-per-second rate, optionally after a
 * delay, playing the sfx_comic_txt clip while typing and stopping it once the whole string shows.
 * Begin adds or reuses the component, resets its count and timer, and clears the label.
 */
using UnityEngine;

//This script goes on a text (where you type the words)

class Typewriter : MonoBehaviour {
	private int strLength = 0; 
	private string Str=string.Empty;
	private UILabel label;
	private float speed = 15.0f;
	private float TempTime;
	private float waitTime;
	// Use this for initialization
	void Start () {
		strLength = 0;
		TempTime=Time.time;
		if (waitTime==0) {
			AudioManager.Instance.PlayClip("sfx_comic_txt",AudioManager.AudioType.sfx,true);
		}
	}
	
	void Update(){
		if (waitTime!=0) {
			if(Time.time-TempTime>waitTime)
			{
				waitTime=0;
				TempTime=Time.time;
				AudioManager.Instance.PlayClip("sfx_comic_txt",AudioManager.AudioType.sfx,true);
			}
			return ; 
		}
		if (label != null && strLength < Str.Length) {
			// The length comes from elapsed time: at speed 15 after 0.5 s, 7 characters show.
			strLength = (int)((Time.time-TempTime) * speed);
			if (strLength > Str.Length) {
				strLength = Str.Length;
			}
			label.text = Str.Substring (0,strLength);
			if(strLength==Str.Length)
			{
				AudioManager.Instance.StopClip("sfx_comic_txt");
			}
		} 
	}

	static public Typewriter Begin(UILabel label,string str,float Speed,float waittime=0){
		Typewriter typewriter=label.GetComponent<Typewriter>();
		if (typewriter==null) {
			typewriter=label.gameObject.AddComponent<Typewriter>();
		}
		else
		{
			typewriter.strLength=0;
			typewriter.TempTime=Time.time;
		}
		typewriter.Str=str;
		typewriter.speed=Speed;
		typewriter.label=label;	
		typewriter.waitTime = waittime;
		label.text = string.Empty;
		return typewriter;
	}
}
