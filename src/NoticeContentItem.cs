/*
 * Shows a notice's title and body, treating null text as empty. FillData also asks the parent
 * UITable to reposition, gives the table a widget collider for dragging, and sets the drag amount
 * on its draggable panel. ClearData blanks both labels.
 */
using UnityEngine;

public class NoticeContentItem : MonoBehaviour
{
    public UILabel TitleLabel;

    public UILabel ContentLabel;

    public void FillData(string title, string content)
    {
        TitleLabel.text = title ?? string.Empty;
        ContentLabel.text = content ?? string.Empty;
        UITable component = ContentLabel.transform.parent.GetComponent<UITable>();
        if (component != null)
        {
            component.repositionNow = true;
        }
        NGUITools.AddWidgetCollider(component.gameObject);
        component.GetComponent<UIDragPanelContents>().draggablePanel.SetDragAmount(0.5f, 0f, false);
    }

    public void ClearData()
    {
        TitleLabel.text = string.Empty;
        ContentLabel.text = string.Empty;
    }
}
