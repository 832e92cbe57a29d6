using UnityEngine;
using AutoGenerate.Type;

/// <summary>
/// Moves the object left and right around its start position a set number of times, then puts it
/// back and disables itself.
/// </summary>
class ShakeTool : MonoBehaviour {
	private float _speed;//频率
	private float _distance;//幅度
	private int _num;//次数	
	private float tempTime;
	private Vector3 StartPos;
	private float _waitTime;
	void Start()
	{
		tempTime=Time.time;
		StartPos=transform.localPosition;
	}

	void Update () {
		// While waiting, the start position keeps following the object, so a move during the wait
		// becomes the new rest point.
		if (_waitTime>0) {
			if(Time.time-tempTime>=_waitTime)
			{
				_waitTime=0;
			}
			StartPos=transform.localPosition;
			return;
		}
		if (_num>0) {
			if(Time.time-tempTime>=_speed)
			{
				tempTime=Time.time;
				// Even counts go right, odd go left. Example: num 3 gives left, right, left, then
				// a return to StartPos.
				transform.localPosition=StartPos+new Vector3(_num%2==0?_distance:-_distance,0,0);
				_num--;
			}
		}
		else
		{
			transform.localPosition=StartPos;
			enabled = false;
		}
	}	
	static public ShakeTool Begin(GameObject obj,float speed,float distance,int num,float waitTime){
		ShakeTool st=obj.GetComponent<ShakeTool>();
		if(st==null)
		{
			st=obj.AddComponent<ShakeTool>();
		}
		else
		{
			// A reused component restarts its timer here, and its rest point unless a shake is still
			// running; a new one does this in Start.
			st.tempTime=Time.time;
			if(!st.enabled) st.StartPos=obj.transform.localPosition;
			st.enabled=true;
		}
		st._speed=speed;
		st._distance=distance;
		st._num=num;
		st._waitTime=waitTime;
		return st;
	}
}
