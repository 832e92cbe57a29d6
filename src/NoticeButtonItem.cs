/*
 * A tab-style button for the notice list. It switches between selected and unselected background
 * sprites and shows a label plus a "new" badge. A click calls the stored callback with idx, but
 * only when the collider is enabled. Sprites and label not set in the inspector are found among
 * the children in OnEnable by name or type.
 */
using UnityEngine;

public class NoticeButtonItem : ItemBase
{
    public int idx;

    public UISprite SpriteSelected;

    public UISprite SpriteUnselected;

    public UILabel Label;

    public UISprite HotIcon;

    public UILabel NewLabel;

    public UISprite NewIcon;

    private BoxCollider _collider;

    private ItemButton.OnButtonIdxPressedDelegate _delegateBtnPressed;

    private bool _selected;

    public void SetNewVisible(bool flag)
    {
        // Only alpha differs between the two branches. Zero alpha hides the label and icon without
        // deactivating their objects.
        if (flag)
        {
            NewLabel.color = new Color(255f, 255f, 255f, 255f);
            NewIcon.color = new Color(255f, 255f, 255f, 255f);
        }
        else
        {
            NewLabel.color = new Color(255f, 255f, 255f, 0f);
            NewIcon.color = new Color(255f, 255f, 255f, 0f);
        }
    }

    public UISprite GetBackground()
    {
        return (!Selected) ? SpriteUnselected : SpriteSelected;
    }

    /// <summary>
    /// Syncs the two background sprites with the stored _selected state.
    /// </summary>
    public override void Active()
    {
        base.Active();
        if (SpriteSelected != null)
        {
            SpriteSelected.gameObject.active = _selected;
        }
        if (SpriteUnselected != null)
        {
            SpriteUnselected.gameObject.active = !_selected;
        }
    }

    public bool Selected
    {
        get
        {
            return _selected;
        }
        // Active runs before the new value is stored, so it applies the old state first. The lines
        // after it then apply the new one.
        set
        {
            Active();
            _selected = value;
            if (SpriteSelected != null)
            {
                SpriteSelected.gameObject.active = _selected;
            }
            if (SpriteUnselected != null)
            {
                SpriteUnselected.gameObject.active = !_selected;
            }
        }
    }

    private void OnEnable()
    {
        // Runs only if either sprite is unassigned, and then rescans for both. If several children
        // share a name, the last one found wins.
        if (SpriteSelected == null || SpriteUnselected == null)
        {
            UISprite[] componentsInChildren = base.transform.GetComponentsInChildren<UISprite>();
            foreach (UISprite uISprite in componentsInChildren)
            {
                if (uISprite.name == "background_select")
                {
                    SpriteSelected = uISprite;
                }
                else if (uISprite.name == "background_unselect")
                {
                    SpriteUnselected = uISprite;
                }
            }
        }
        if (Label == null)
        {
            // Takes the first UILabel found, which may be any label under this item.
            Label = base.transform.GetComponentInChildren<UILabel>();
        }
    }

    /// <summary>
    /// Calls AddWidgetCollider on every call. GetButtonSize relies on this to size the collider
    /// before reading it.
    /// </summary>
    private void EnsureCollider()
    {
        _collider = NGUITools.AddWidgetCollider(base.gameObject);
    }

    public void SetLabelText(string text)
    {
        if (Label != null && Label != null)
        {
            Label.text = text;
        }
    }

    public void SetLabelColor(Color color)
    {
        if (Label != null && Label != null)
        {
            Label.color = color;
        }
    }

    public Vector2 GetButtonSize()
    {
        EnsureCollider();
        return _collider.size;
    }

    /// <summary>
    /// A missing collider counts as disabled. The setter then does nothing.
    /// </summary>
    public bool IsEnabled
    {
        get
        {
            Collider component = collider;
            return (bool)component && component.enabled;
        }
        set
        {
            Collider component = collider;
            if (!component)
            {
                return;
            }
            if (component.enabled != value)
            {
                component.enabled = value;
            }
        }
    }

    public void SetBtnCallback(int iIdx, ItemButton.OnButtonIdxPressedDelegate iDelegate)
    {
        idx = iIdx;
        _delegateBtnPressed = iDelegate;
    }

    /// <summary>
    /// Clicks while disabled only log a warning. A null callback is silently ignored.
    /// </summary>
    private void OnClick()
    {
        if (!IsEnabled)
        {
            DebugLog.LogWarningFilter(DebugFilter.ui, "Clicked on button NOT set click enabled!", null);
        }
        else if (_delegateBtnPressed != null)
        {
            _delegateBtnPressed(idx);
        }
    }
}
