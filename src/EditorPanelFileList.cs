/*
 * Fills the file grid. Each EditorItemListButton slot is activated and bound to the list-button
 * data at its position, and other slots are skipped.
 */
using UnityEngine;
using System.Collections.Generic;

internal class EditorPanelFileList : PanelGrid
{
	protected override void FillDataByItemData(List<ItemDataBase> data)
	{
		for (int i = 0; i < data.Count; i++)
		{
			var item = _buttons[i] as EditorItemListButton;
			if (item == null)
			{
				continue;
			}
			item.Active();
			item.FillData(data[i] as EditorItemListButtonData);
		}
	}
}
