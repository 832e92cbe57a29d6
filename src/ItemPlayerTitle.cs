using UnityEngine;

/// <summary>
/// One title of the title list; the one the player wears carries the selected mark. A tap hands
/// the title's Id to OnClickFunc.
/// </summary>
[AddComponentMenu("UI/Items/ItemPlayerTitle")]
class ItemPlayerTitle : ItemBase
{
    public UILabel title;
    public UISprite selectedMark;
    public ItemButton btnSelect;

    public void FillData(ItemPlayerTitleData data)
    {
        title.text = data.Title;
        selectedMark.gameObject.SetActive(data.Selected);
        btnSelect.SetBtnCallback(data.Id, data.OnClickFunc);
    }

    public override void SetBtnEnable(bool bEnable)
    {
        btnSelect.SetClickEnable(bEnable);
    }
}
