using UnityEngine;

/// <summary>
/// Text of a tutorial dialog box. Setting text shows only as much as fits in the box
/// (maxLineCount lines of charactersPerLine characters, line breaks counted): processedText is the
/// part shown and processedNotDisplay the rest, always the end of the text given, so the caller
/// can page through a long line.
/// </summary>
[AddComponentMenu("UI/Items/ItemEventDialog")]
public class ItemEventDialog : MonoBehaviour
{
    public enum Effect
    {
        None,
        Shadow,
        Outline,
    }

    public UILabel label;
    public int charactersPerLine = 24;
    public int maxLineCount = 3;

    private string _text = string.Empty;
    private Effect _effectStyle = Effect.None;

    public string processedText { get; private set; }

    public string processedNotDisplay { get; private set; }

    public Effect effectStyle
    {
        get { return _effectStyle; }
        set { _effectStyle = value; }
    }

    public string text
    {
        get { return _text; }
        set
        {
            _text = value ?? string.Empty;
            int shown = FittingLength(_text);
            processedText = _text.Substring(0, shown);
            processedNotDisplay = _text.Substring(shown);
            if (Label != null)
            {
                Label.text = processedText;
            }
        }
    }

    private UILabel Label
    {
        get
        {
            if (label == null)
            {
                label = GetComponent<UILabel>();
            }
            return label;
        }
    }

    /// <summary>
    /// Number of leading characters that fit in the box. A cut inside the last line moves back to
    /// just after its last space, so a word is not split between two pages.
    /// </summary>
    private int FittingLength(string value)
    {
        int line = 0;
        int column = 0;
        int lineStart = 0;
        for (int i = 0; i < value.Length; i++)
        {
            if (value[i] == '\n')
            {
                if (line + 1 >= maxLineCount)
                {
                    return i;
                }
                line++;
                column = 0;
                lineStart = i + 1;
                continue;
            }
            if (column >= charactersPerLine)
            {
                if (line + 1 >= maxLineCount)
                {
                    int space = value.LastIndexOf(' ', i - 1, i - lineStart);
                    return space > lineStart ? space + 1 : i;
                }
                line++;
                column = 0;
                lineStart = i;
            }
            column++;
        }
        return value.Length;
    }
}
