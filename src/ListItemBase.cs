/*
 * Base class for list rows. Subclasses override the fill methods and GetData. A click message on
 * the row forwards its uID to the nearest ListBase up the hierarchy.
 */
using UnityEngine;
using AutoGenerate.Type;

[AddComponentMenu("UI/Items/ListItemBase")]
public class ListItemBase : ItemBase {


    /// <summary>
    /// 该gridItem对应序列中的索引
    /// </summary>
    public int uID
    {
        get;
        set;
    }
	
    public virtual void FillData( ItemDataBase data )
    {
    }

    public virtual void FillDataByObject(object data)
    {
    }

    public virtual ItemDataBase GetData()
    {
        return null;
    }

    public ListBase listBaseScript = null;

    void OnClick()
    {
        DebugLog.LogWarningFilter(DebugFilter.ui, "ListItemBase OnClick, id:" + uID);
        //比较折中的不建议的用法，listitem需要忽略掉点击response的时候可以禁用脚本
        if (enabled)
        {
			Send();
        }
    }

    /// <summary>
    /// Walks up the parents recursively, starting at the given transform itself, and returns the
    /// first ListBase found, or null past the root.
    /// </summary>
    ListBase FindLiseBase(Transform trans)
    {
        ListBase br = trans.gameObject.GetComponent<ListBase>();
        if (br != null)
            return br;
        else if (trans.parent != null)
            return FindLiseBase(trans.parent);

        return null;
    }
    void Send()
    {
        // The owning list is found once and cached; a list assigned by hand is used as it is.
        if (listBaseScript == null)
            listBaseScript = FindLiseBase(transform.parent);
        if (listBaseScript !=null)
        {
            listBaseScript.OnGridButtonClicked(uID);
        }
    }
}
