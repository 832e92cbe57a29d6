/*
 * Shows one inventory class entry. FillData copies the name, count and icon from the data, picks a
 * frame sprite from the entry's state and enables the button unless the state is Invalidate.
 * Clicks report the entry's filter type through the data's own callback.
 */
using AutoGenerate;
using UnityEngine;

[AddComponentMenu("UI/Views/InventoryClassItemBtn")]
internal class InventoryClassItemBtn : ItemBase
{
    protected override void Init()
    {
        base.Init();
    }

    protected const string disableBkg = "ItemClassDisable";
    protected const string normalBkg = "ItemClassNor";
    protected const string selectedBkg = "ItemClassSel";


    public UILabel name;
    public UILabel quantity;
    public UISprite icon;
    public UISprite background;
    public UISprite frame;
    public ItemButton btn;

    public InvetoryClassData Mydata;

    public void FillData(InvetoryClassData data)
    {
        Mydata = data;
        name.text = data.name;
        quantity.text = data.quantity.ToString();
        icon.spriteName = data.icon;
        // The background sprite is hidden on every fill, whatever the state.
        background.gameObject.SetActive(false);
        switch (data.state)
        {
            case InvetoryClassData.State.Normal:
                frame.spriteName = normalBkg;

                break;
            case InvetoryClassData.State.Invalidate:
                frame.spriteName = disableBkg;
                break;
            case InvetoryClassData.State.Selected:
                frame.spriteName = selectedBkg;
                break;
        }

        // Invalidate entries are disabled here, and OnClick checks the state again, so a click
        // that still arrives on an invalid entry does nothing.
        this.SetBtnEnable(data.state != InvetoryClassData.State.Invalidate);
        btn.SetBtnCallback(0, OnClick);
    }

    /// <summary>
    /// The button index is ignored; the stored FilterType is cast to int and passed to onClicked,
    /// so a null Mydata or a null callback makes the click a no-op.
    /// </summary>
    void OnClick(int idx)
    {
        if (Mydata != null && Mydata.state != InvetoryClassData.State.Invalidate && Mydata.onClicked != null)
        {
            Mydata.onClicked((int)Mydata.FilterType);
        }
    }

	public override void SetBtnEnable(bool bEnable)
	{
		base.SetBtnEnable(bEnable);

		btn.SetButtonEnable(bEnable);
	}
}
