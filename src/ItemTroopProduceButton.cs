/*
 * Fills a troop-training button from ItemTroopTrainingData. An unlocked troop shows its cost, a
 * level bar and a white icon. A locked troop shows the requirement text and a gray icon, with the
 * training button disabled and the second frame shown. Both buttons report the troop type to the
 * callbacks on the data.
 */
using UnityEngine;
using AutoGenerate;
using AutoGenerate.Type;

[AddComponentMenu("UI/Items/ItemTroopProduceButton")]
class ItemTroopProduceButton : ItemBase
{
	public UISprite icon;

    public UILabel cost;

	public UISprite costIcon;

    public UILabel unLockInfo;

    public ItemButton btnInfo;

	public ItemButton btnTraining;

    public UISprite btnFrame1;

    public UISprite btnFrame2;

    public UISprite lv;

    ItemTroopTrainingData _data;
	public void FillData(ItemTroopTrainingData data)
	{
        _data = data;

		icon.spriteName = data.icon;

        if (data.bUnLock == true)
        {
            NGUITools.SetActive(unLockInfo.gameObject, false);
            NGUITools.SetActive(cost.transform.parent.gameObject, true);

            cost.text = data.cost + "";
            costIcon.spriteName = data.costIcon;
			
			lv.gameObject.SetActive(true);
			// The bar width is its current height scale times data.lv, so a bar 10 tall at level 3
			// becomes 30 wide; the height scale itself stays the same.
			float h = lv.transform.localScale .y;
			float w = h * data.lv;
			lv.transform.localScale = new Vector3(w, h , 1);
            icon.color = Color.white;
        }
        else
        {
            NGUITools.SetActive(unLockInfo.gameObject, true);
            NGUITools.SetActive(cost.transform.parent.gameObject, false);
            unLockInfo.text = data.requireInfo;
            lv.gameObject.SetActive(false);
            icon.color = Color.gray;
        }

        btnTraining.SetButtonEnable( data.bUnLock );
		btnFrame1.gameObject.SetActive(data.bUnLock);
		btnFrame2.gameObject.SetActive(!data.bUnLock);
        btnTraining.SetBtnCallback( data.troopType, data.delTraining );
        // Holding the training button is on by default here; SetBtnTrainingHoldSupport can change
        // it after the fill.
        btnTraining.EnableHold(true);

        btnInfo.SetBtnCallback( data.troopType, data.delInfo );
        // While an event runs, the info button is made unclickable.
        if (EventManage.Instance.GetEventRun == true)
            btnInfo.SetClickEnable(false);
	}

	public void SetBtnTrainingHoldSupport(bool supportHold)
	{
        btnTraining.EnableHold(supportHold);
	}

    public override void SetBtnEnable(bool bEnable)
    {
        btnTraining.SetClickEnable(bEnable);
        // The info button is disabled whatever bEnable is; only the training button follows the
        // argument.
        btnInfo.SetClickEnable(false);
    }
}
