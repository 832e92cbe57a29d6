/*
 * Sends a click on its GameObject to a stored callback, passing the index given to SetBtnCallback;
 * with no callback set, the click does nothing.
 */
using UnityEngine;

public class GameButtonMessage : MonoBehaviour {
	
	private ItemButton.OnButtonIdxPressedDelegate _delegateBtnPressed;
	public int idx;
	
	void OnClick(){
		if (null != _delegateBtnPressed)
			_delegateBtnPressed(idx);
	}
 
	public void SetBtnCallback(int iIdx, ItemButton.OnButtonIdxPressedDelegate iDelegate)
	{
		idx = iIdx;
		_delegateBtnPressed = iDelegate;
	}	
}
