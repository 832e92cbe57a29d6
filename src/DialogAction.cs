/*
 * Runs one scripted event step that shows a list of localized dialog texts, with an optional
 * speaker head, and types each one out over time. Run is called repeatedly. The first call after
 * IsActionActivation is cleared sets up the head, the text box and the OK button through
 * ActionActivation, and later calls advance the typing through PlayTypewriter. The OK callback
 * DialogOKNext does one of three things: it completes the typing, pages on to the leftover text,
 * or advances DialogTextIndex and marks the run finished after the last ID. SetActionMenu and
 * ReinstateActionMenu hide and restore the surrounding event UI.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DialogAction : ActionBase
{
	/// <summary>
	/// Localization keys shown in the order they were added; DialogTextIndex points at the current
	/// one.
	/// </summary>
	private List<string> DialogTextIDList = new List<string>();
	private List<AutoGenerate.Type.DialogHeadType> DialogShowHeads = new List<AutoGenerate.Type.DialogHeadType>();
    /// <summary>
    /// Replaces the head list with parsed values; each string must exactly match a DialogHeadType
    /// name, otherwise Enum.Parse throws and the list keeps only the entries parsed before it.
    /// </summary>
    public string[] SetDialogShowHeads
    {
        set
        {
            DialogShowHeads.Clear();
            foreach (string str in value)
            {
                AutoGenerate.Type.DialogHeadType headType = (AutoGenerate.Type.DialogHeadType)Enum.Parse(typeof(AutoGenerate.Type.DialogHeadType), str);
                DialogShowHeads.Add(headType);
            }
        }
    }

    private AutoGenerate.Type.DialogHeadType DialogHead;
    public AutoGenerate.Type.DialogHeadType SetDialogHead
    {
        set
        {
            DialogHead = value;
        }
    }

    private AutoGenerate.Type.AnchorPoint DialogHeadPostion;
    public AutoGenerate.Type.AnchorPoint SetDialogHeadPostion
    {
        set
        {
            DialogHeadPostion = value;
        }
    }

    private AutoGenerate.Type.TextBoxType DialogTextBoxType;
    public AutoGenerate.Type.TextBoxType SetDialogTextBoxType
    {
        set
        {
            DialogTextBoxType = value;
        }
    }

    private AutoGenerate.Type.TextBoxSize DialogTextBoxSize;
    public AutoGenerate.Type.TextBoxSize SetDialogTextBoxSize
    {
        set
        {
            DialogTextBoxSize = value;
        }
    }

    private AutoGenerate.Type.AnchorPoint TextBoxPostion;
    public AutoGenerate.Type.AnchorPoint SetTextBoxPostion
    {
        set
        {
            TextBoxPostion = value;
        }
    }

    private int DialogTextIndex = 0;
    /// <summary>
    /// Tail of the current text that the text box returned as left over; its length is cut from the
    /// typed string, and a non-empty value makes OK show it next.
    /// </summary>
    private string incisionDialogText;
    /// <summary>
    /// Number of characters typed so far; -1 means typing has not started, which makes
    /// PlayTypewriter restart its clock.
    /// </summary>
    private int SubstringLength = -1;
    private bool TypewriterFinishi = false;
    private string DialogString;
    /// <summary>
    /// Time.time when typing of the current string began.
    /// </summary>
    private float TempTime;

    /// <summary>
    /// Typing speed in characters per second.
    /// </summary>
    private const float playSpeed = 15;
    /// <summary>
    /// Prefixed to the text whenever a head is shown.
    /// </summary>
    private string line = "\n";
    private const string blank = "|";
    private int rowNum;

    /// <summary>
    /// Keys are appended in order; duplicates are kept and shown again.
    /// </summary>
    public void AddDialogTextID(params string[] textIDs)
    {
        for (int i = 0; i < textIDs.Length; i++)
        {
            DialogTextIDList.Add(textIDs[i]);
        }
    }

    public override void Run()
    {
        base.Run();
        // The first call builds the dialog, and later calls type the text.
        if (!IsActionActivation)
        {
            ActionActivation();
        }
        else
        {
            // While the view manager reports all views hidden, the event buttons and interface are
            // hidden again on every call.
            if (GameEventViewManage.Instance.IsAllHide())
            {
                DialogHide();
            }
            PlayTypewriter();
        }
    }

	protected override void ActionActivation ()
	{
        // Returning here leaves IsActionActivation false, so the next Run tries again.
        if (UIManager.Instance.IsEnemyRaidView() || GameEventViewManage.Instance == null)
            return;

		GameEventViewManage.Instance.DialogHeadActivation(DialogHead, DialogHeadPostion, DialogShowHeads, true);
		// Passing false yields the leftover text, and SetDialogString then keeps only the part
		// before it for typing.
		incisionDialogText = GameEventViewManage.Instance.DialogTextBoxActivartion((int)DialogTextBoxType, 
			(DialogHead == AutoGenerate.Type.DialogHeadType.None ? string.Empty : line) + 
			Localization.instance.Get(DialogTextIDList [DialogTextIndex]), DialogHead.ToString(), false);
		SetDialogString(incisionDialogText);

		// When the head is already in place, the box is redrawn with empty text before typing
		// begins.
		if (DialogHead != AutoGenerate.Type.DialogHeadType.None && GameEventViewManage.Instance.GetHeadMoveFinish)
		{
			GameEventViewManage.Instance.DialogTextBoxActivartion((int)DialogTextBoxType, 
				string.Empty, DialogHead.ToString(), true);
		}

		SetDialogButton();
        EventButtonManage.Instance.GetDialogButton.SetBtnCallback(0, DialogOKNext);
		IsActionActivation = true;

        // Map dragging stays off in attack mode until the last text is dismissed in DialogOKNext.
        if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Attack)
        {
            Level.Instance.gameScene.sceneMap.screenDrag.EnableEvent(false);
        }
        
        EventState.Instance.SetIsEventDialoging = true;
	}

    /// <summary>
    /// Hides the event buttons and clears the box; with a head, the box is cleared only if
    /// DialogHeadActivation returns true. Typing of the current DialogString then restarts from
    /// zero.
    /// </summary>
    public override void SetActionMenu()
    {
        if (GameEventViewManage.Instance == null)
            return;

        DialogHide();
        if (DialogHead == AutoGenerate.Type.DialogHeadType.None)
        {
            GameEventViewManage.Instance.DialogTextBoxActivartion((int)DialogTextBoxType,
                 string.Empty, DialogHead.ToString(), true);
        }
        else
        {
            if (GameEventViewManage.Instance.DialogHeadActivation(DialogHead, DialogHeadPostion, DialogShowHeads, false))
            {
                GameEventViewManage.Instance.DialogTextBoxActivartion((int)DialogTextBoxType,
                    string.Empty, DialogHead.ToString(), true);
            }
        }

        SetDialogButton();
        SubstringLength = -1;
        TypewriterFinishi = false;
        EventState.Instance.SetIsEventDialoging = true;
        base.ActionActivation();
    }

    private void DialogHide()
    {
        // Hides interface icons but keeps the OK button showing.
        EventButtonManage.Instance.AllHide(true, false);
        if (GameEventViewManage.Instance != null)
            GameEventViewManage.Instance.SetHideViewInterFace(true, AutoGenerate.Type.TipButtonType.nullButton);
    }

    void DialogOKNext(int index)
    {
        if (!TypewriterFinishi)
        {
            // Jumping to full length makes the next PlayTypewriter draw the whole string and mark
            // typing finished.
            SubstringLength = DialogString.Length;
            GameEventViewManage.Instance.MoveFinish();
            return;
        }

        // Leftover text goes back into the box, and the newly returned leftover sets DialogString
        // to the localized text minus that new tail. Example: a 120-character text with a
        // 30-character new leftover gives a 90-character DialogString.
        if (!incisionDialogText.Equals(string.Empty))
        {
            incisionDialogText = GameEventViewManage.Instance.DialogTextBoxActivartion((int)DialogTextBoxType,
                (DialogHead == AutoGenerate.Type.DialogHeadType.None ? string.Empty : line) + incisionDialogText, DialogHead.ToString(), false);
            SetDialogString(incisionDialogText);
            GameEventViewManage.Instance.DialogTextBoxActivartion((int)DialogTextBoxType,
                string.Empty, DialogHead.ToString(), true);
            SubstringLength = -1;
            TypewriterFinishi = false;
            return;
        }

        // Clearing activation makes the next Run set up the next text ID, typed from its start.
        IsActionActivation = false;
        DialogTextIndex++;
        SubstringLength = -1;
        TypewriterFinishi = false;

        if (DialogTextIndex >= DialogTextIDList.Count)
        {
            SetRunFinish = true;
            AudioManager.Instance.PlayClip("sfx_tap_next", AudioManager.AudioType.sfx, false, false);
            // The index wraps to 0, so running this action again starts from the first text.
            DialogTextIndex = 0;

            if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Attack)
            {
                Level.Instance.gameScene.sceneMap.screenDrag.EnableEvent(true);
            }
        }
    }
    
    public override void ReinstateActionMenu(int nextID)
    {
        // Integer division: IDs from 100000 to 199999 end the event. For example, 100042 / 100000
        // = 1, while 200001 gives 2 and 99999 gives 0.
        bool eventEnd = (nextID / 100000) == 1;

        if (eventEnd)
        {
            GameEventViewManage.Instance.HideDialogBox();
            GameEventViewManage.Instance.SetNextDialogTip = false;
        }
        else
        {
            // Otherwise the OK button is hidden, the interface icons are shown and the next dialog
            // is marked as new.
            EventButtonManage.Instance.AllHide(false, true);
            // eventEnd is always false in this branch, so this passes true.
            GameEventViewManage.Instance.AllHide(!eventEnd);
            GameEventViewManage.Instance.IsNewDialog = true;
            EventState.Instance.SetIsEventDialoging = false;
        }

        // Both branches store the shown heads and the head position in the view manager and show
        // the interface again.
        GameEventViewManage.Instance.SetLastShowHeads();
        GameEventViewManage.Instance.SetLastPoint = DialogHeadPostion;
        GameEventViewManage.Instance.SetHideViewInterFace(false, AutoGenerate.Type.TipButtonType.nullButton);
    }

    /// <summary>
    /// Activates the button object and its direct children only; grandchildren keep their own
    /// state.
    /// </summary>
    void SetDialogButton()
    {
        GameObject dialogBtn = EventButtonManage.Instance.GetDialogButton.gameObject;
        dialogBtn.SetActive(true);

        foreach (Transform go in dialogBtn.transform)
        {
            go.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// set DialogString
    /// </summary>
    /// <param name="str">incisionString</param>
    void SetDialogString(string str)
    {
        // A null or empty leftover means the whole localized text is typed. Otherwise the
        // leftover's length is cut from the end, and a leftover longer than the text makes
        // Substring throw.
        if (str == null || str.Length == 0)
        {
            DialogString = Localization.instance.Get(DialogTextIDList[DialogTextIndex]);
        }
        else
        {
            DialogString = Localization.instance.Get(DialogTextIDList[DialogTextIndex])
                                .Substring(0, Localization.instance.Get(DialogTextIDList[DialogTextIndex]).Length - str.Length);
        }
    }

    /// <summary>
    /// Waits until the head move finishes, then reveals characters according to elapsed time rather
    /// than per call.
    /// </summary>
    void PlayTypewriter()
    {
        if (!TypewriterFinishi && GameEventViewManage.Instance.GetHeadMoveFinish)
        {
            // -1 marks a fresh start, so the clock resets here and SubstringLength becomes 0 on
            // this same call.
            if (SubstringLength < 0)
            {
                TempTime = Time.time;
            }

            if (SubstringLength < DialogString.Length)
            {
                // Example: 0.5 s after the start gives (int)(0.5 * 15) = 7 characters, so a
                // 30-character string completes after 2 s.
                SubstringLength = (int)((Time.time - TempTime) * playSpeed);
            }

            // Clamp so that Substring never runs past the end when a frame arrives late.
            if (SubstringLength > DialogString.Length)
            {
                SubstringLength = DialogString.Length;
            }

            GameEventViewManage.Instance.DialogTextBoxActivartion((int)DialogTextBoxType, (DialogHead == AutoGenerate.Type.DialogHeadType.None ? string.Empty : line) +
                DialogString.Substring(0, SubstringLength), DialogHead.ToString(), true);

            // Reaching the end sets the finished flag and the next-tip hint, so the next OK press
            // pages or advances instead of completing the typing.
            if (SubstringLength == DialogString.Length)
            {
                TypewriterFinishi = true;
                GameEventViewManage.Instance.SetNextDialogTip = true;
            }
        }
    }
}
