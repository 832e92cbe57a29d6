/*
 * Marks a UI object as an event tip button and registers it with EventButtonManage under its
 * ButtonType, either on Awake when AutoAdd is set or when RegiestTipEvent assigns a type.
 */
using UnityEngine;

public class EventButton : MonoBehaviour
{
    public AutoGenerate.Type.TipButtonType ButtonType;
    public enum MenuIcon
    {
        interFace,
        button
    }
    public MenuIcon MenuIconType = MenuIcon.button;
    public bool AutoAdd;

	void Awake () 
	{
        if (AutoAdd)
        {
            EventButtonManage.Instance.RegiestButton(this);
        }
	}
	
	void Update () 
	{
	
	}

    public void RegiestTipEvent(AutoGenerate.Type.TipButtonType buttonType)
    {
        ButtonType = buttonType;
        EventButtonManage.Instance.RegiestButton(this);
    }
}
