/*
 * Shows one editable title/value row and reports edits. On submit, the value text is cut at its
 * last '|' and passed with the title to the delegate that FillData stored.
 */
using UnityEngine;

internal class EditorItemPropertyData : ItemDataBase
{
    public string title;
    public string value;
    public EditorItemProperty.ChangeValueDel del;
}

internal class EditorItemProperty : ItemBase
{
    public UILabel title;
    public UILabel value;

    private ChangeValueDel _del;

    public void FillData(EditorItemPropertyData data)
    {
        title.text = data.title;
        value.text = data.value;
        _del = data.del;
    }

    private void OnSubmit()
    {
        if (_del != null)
        {
            var str = value.text;
            // Example: "25|" passes "25". When there is no '|', the cut point is the text length,
            // so "25" passes whole.
            var idx = str.LastIndexOf('|');
            if (idx < 0)
            {
                idx = str.Length;
            }
            str = str.Substring(0, idx);
            _del(title.text, str);
        }
    }

    public delegate void ChangeValueDel(string type, string value);
}
