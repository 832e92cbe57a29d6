using UnityEngine;

/// <summary>
/// Base of every UI item, panel and list: a MonoBehaviour whose Awake calls Init to set it up,
/// shown with Active and hidden with DeActive. EventMenuItem holds the buttons a tutorial
/// event may point at inside this item.
/// </summary>
[AddComponentMenu("UI/Items/ItemBase")]
public class ItemBase : MonoBehaviour
{
    /// <summary>
    /// Background and bar sprites of an item that can be chosen, and of one that is locked.
    /// </summary>
    protected const string NormalItemBackground = "BtnItemBg";
    protected const string DisabledItemBackground = "BtnItemBg_Gray";
    protected const string NormalItemBar = "BtnItemBarGreen";
    protected const string DisabledItemBar = "BtnItemBarGray";

    public EventMenuItem EventMenuItem;

    /// <summary>
    /// Subclasses that declare their own Awake call Init themselves.
    /// </summary>
    protected virtual void Awake()
    {
        Init();
    }

    protected virtual void Init()
    {
    }

    /// <summary>
    /// Called by grids and lists when they lay their items out again; puts the item back to its
    /// starting look.
    /// </summary>
    public virtual void Reset()
    {
    }

    public virtual void SetBtnEnable(bool bEnable)
    {
    }

    public virtual void Active()
    {
        gameObject.SetActive(true);
    }

    public virtual void DeActive()
    {
        gameObject.SetActive(false);
    }

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }
}
