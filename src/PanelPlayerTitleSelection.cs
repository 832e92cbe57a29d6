/*
 * Lists the player's titles with the current one marked, and lets a click change the active title
 * through TitleManager. The first row always means "no title" and matches a current id of 0. The
 * other rows follow TitleManager's TitleIdList order.
 */
using static LeLocalization;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("UI/Panels/PanelPlayerTitleSelection")]
class PanelPlayerTitleSelection : PanelGrid
{
    public void RefreshItemsByData()
    {
        List<ItemDataBase> data = new List<ItemDataBase>();


        // Id is left unset on this row. Its Selected test treats a current title id of 0 as having
        // no title.
        data.Add(new ItemPlayerTitleData
            {
                Title = Dynamic.Get("NO_PLAYERTITLE"),
                Selected = (0 == TitleManager.Instance.CurrentPlayerTitleId),
                OnClickFunc = OnTitleClicked
            });


        foreach (var titleId in TitleManager.Instance.TitleIdList)
        {
            AutoGenerate.Type.PlayerTitleType titleType;
            string titleString;
            string description;
            TitleManager.RetrieveTitleInfo(titleId, out titleType, out titleString, out description);

            data.Add(new ItemPlayerTitleData
            {
                Id = titleId,
                Title = titleString,
                Selected = (titleId == TitleManager.Instance.CurrentPlayerTitleId),
                OnClickFunc = OnTitleClicked
            });
        }

        RefreshItemsByData(data, false);
    }

    /// <summary>
    /// Clicking the title that is already current does nothing. Any other id is handed to
    /// TitleManager.
    /// </summary>
    private void OnTitleClicked(int id)
    {
        if (id != TitleManager.Instance.CurrentPlayerTitleId)
        {
            TitleManager.Instance.ChangeCurrentTitle(id);   
        }
    }

    protected override void FillDataByItemData(List<ItemDataBase> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            ItemPlayerTitleData titleData = data[i] as ItemPlayerTitleData;
            if (titleData == null) continue;

            var playerTitleItem = _buttons[i] as ItemPlayerTitle;
            if (playerTitleItem == null) continue;
            // Each filled button is activated before it gets its data.
            playerTitleItem.Active();
            playerTitleItem.FillData(titleData);
        }
    }
}
