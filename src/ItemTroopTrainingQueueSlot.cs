/*
 * Shows one queued training entry with its icon, its count and a remove button that supports
 * holding. The stopped label appears only when training is false and the entry's status is 0. Each
 * fill also activates the progress bar and makes sure the remove button has an EventButton with
 * the remove-troops tip registered.
 */
using UnityEngine;
using AutoGenerate;
using AutoGenerate.Type;

[AddComponentMenu("UI/Items/ItemTroopTrainingQueueSlot")]
class ItemTroopTrainingQueueSlot : ItemBase
{
	public ItemButton btnRemove;
	public UISprite icon;
	public UILabel trainingNumber;
    public UILabel trainingStatus;

    public ItemProgressBar curTrainProgress;

    public void FillData( ItemTrainingQueueSlotData data, bool training )
    {
        if ( !training && data.status == 0 )
        {
            // activeSelf is checked so the label is toggled only when its state actually changes.
            if ( !trainingStatus.gameObject.activeSelf )
            {
                NGUITools.SetActive( trainingStatus.gameObject, true );
            }

            trainingStatus.text = Localization.instance.Get( "TRAINING_STATUS_STOP" );
        }
        else
        {
            if ( trainingStatus.gameObject.activeSelf )
            {
                NGUITools.SetActive( trainingStatus.gameObject, false );
            }
        }
        icon.spriteName = data.icon;
        trainingNumber.text = "x" + data.count;

        btnRemove.SetBtnCallback( data.troopType, data.delRemove );
        btnRemove.supportHold = true;

        curTrainProgress.Active();
        RegiestTipEvent();
    }

    public override void Reset()
    {
    }
    void RegiestTipEvent()
	{
		EventButton button = btnRemove.GetComponent<EventButton>();

		// The EventButton is added on the first fill and reused on later fills.
		if (button == null)
			button = btnRemove.gameObject.AddComponent<EventButton>();

		button.RegiestTipEvent(TipButtonType.BtnRemoveTroops);
		// Removing stays clickable unless the event state forbids removing troops.
		btnRemove.SetClickEnable(!EventState.Instance.GetNotRemoveTroops);
	}
}
