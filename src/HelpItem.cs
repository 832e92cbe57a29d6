/*
 * Shows a HelpRecord's title and description in two labels; FillData repositions the table, then a
 * coroutine adds a widget collider to it after 0.1 seconds.
 */
using System.Collections;
using UnityEngine;

public class HelpRecord
{
    public string Title;
    public string Description;

    public HelpRecord(string title, string desc)
    {
        Title = title;
        Description = desc;
    }
}

public class HelpItem : MonoBehaviour
{
    public UILabel TitleLabel;
    public UILabel DescLabel;
    public UITable UiTable;

    private void OnDestroy()
    {
        // Stops a pending collider coroutine once the item is destroyed.
        StopAllCoroutines();
    }

    public void FillData(HelpRecord record)
    {
        TitleLabel.text = record.Title;
        DescLabel.text = record.Description;
        UiTable.Reposition();
        StartCoroutine(Yield());
    }

    private IEnumerator Yield()
    {
        yield return new WaitForSeconds(0.1f);
        NGUITools.AddWidgetCollider(UiTable.gameObject);
    }
}
