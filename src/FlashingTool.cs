/*
 * Blinks a GameObject's direct children: Begin attaches or reuses this component and sets the
 * count and interval, then Update toggles the children once per interval.
 */
using UnityEngine;

class FlashingTool : MonoBehaviour
{	
	
	GameObject _obj = null;
	int _num = 0;
	float _interval = 0.5f;
	float tempTime;
	
	bool _Active = false;
	
	void Start(){
		tempTime = Time.time;
		_Active = false;
	}	
	
	void Update() {
		if(_obj != null && _num >0 && ( Time.time - tempTime ) >= _interval ){
			tempTime = Time.time;
			foreach (Transform item in _obj.transform)
			{		
				NGUITools.SetActive(item.gameObject,_Active);
			}
			_Active = !_Active;
			_num--;
		}
	}
	
 	
	public static FlashingTool Begin(GameObject obj, int num, float interval){
		FlashingTool tool = obj.GetComponent<FlashingTool>();
		if( tool == null ){
			tool = obj.AddComponent<FlashingTool>();
		}
		// Integer division: a num of 0 or 1 becomes 1 or 2, so at least one toggle runs.
		if(num/2 == 0){
			num++;
		} 
		tool._obj = obj;
		tool._num = num;
		tool._interval = interval;
		return tool;
	}
}
