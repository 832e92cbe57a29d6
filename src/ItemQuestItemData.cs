/*
 * Holds the display values for one quest row: title, step progress, an end time, claim-button
 * text, and two callbacks that each receive the quest id.
 */
using AutoGenerate;
using AutoGenerate.Type;
using AutoGenerate.Data;

internal class ItemQuestItemData : ItemDataBase
{
    public delegate void OnQuestBtnClickDelegate(long QuestId);
    public ItemQuestItemData()
    {
    }

    public long EndTimeInSec;

    public string BtnClamText;

    public int FinishedStep;

    public int TotalStep;

    public long QuestId;

    /// <summary>
    /// True once FinishedStep reaches TotalStep, so a quest with TotalStep 0 counts as finished
    /// even with no steps done.
    /// </summary>
    public bool IsAllFinished
    {
        get { return FinishedStep >= TotalStep; }
    }

    public string Title;

    public OnQuestBtnClickDelegate BtnClamClickCallback;

    public OnQuestBtnClickDelegate BtnGotoClickCallback;
}
