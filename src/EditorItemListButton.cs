/*
 * Binds one list row: the label shows the row's text, and pressing the button calls the delegate
 * with the row's index.
 */
using UnityEngine;

internal class EditorItemListButtonData : ItemDataBase
{
    public int idx;
    public string txt;
    public ItemButton.OnButtonIdxPressedDelegate del;
}

internal class EditorItemListButton : ItemBase
{
    public UILabel txt;
    public ItemButton btn;

    public void FillData(EditorItemListButtonData data)
    {
        txt.text = data.txt;
        btn.SetBtnCallback(data.idx, data.del);
    }
}
