/*
 * Stacks UI objects above a building. Each entry has a hint type and a height, and `Sort` orders
 * entries by type. `RePosition` places every active object starting at `startPosition`, stepping
 * along `dir` by that object's height, and stores the end point as `TopPosition`. `Show` and
 * `Hide` toggle all entries of one type and reposition only when something changed. `Add` does not
 * sort, so callers sort after adding.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 建筑头顶UI管理类，基本思想是担负一定的x坐标就往上伸
/// </summary>
internal class TopHintManager
{
    public Vector3 startPosition;
    public Vector3 dir;
    /// <summary>
    /// End of the last active object's slot after the most recent `RePosition`.
    /// </summary>
    private Vector3 _topPosition; //画布顶端


    private readonly List<TopHintObj> _list = new List<TopHintObj>();

    private class TopHintObj : IComparable
    {
        public readonly GameObject hintObj;
        public readonly TopHintType topHintType;
        public readonly float height;

        public TopHintObj(GameObject obj, TopHintType type, float height)
        {
            hintObj = obj;
            topHintType = type;
            this.height = height;
        }

        public int CompareTo(object obj)
        {
            TopHintObj otherTopHintObj = obj as TopHintObj;
            if (otherTopHintObj != null)
                return topHintType - otherTopHintObj.topHintType;
            return 0;
        }
    }

    public void Add(GameObject o, TopHintType topHintType, float height)
    {
        //注意Sort
        _list.Add(new TopHintObj(o, topHintType, height));
    }

    public void Remove(GameObject o)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            if (_list[i].hintObj == o)
            {
                _list.RemoveAt(i);
                break;
            }
        }
        // Repositions even when the object was not found.
        RePosition();
    }

    public void Sort()
    {
        _list.Sort();
    }

    public Vector3 TopPosition { get { return _topPosition; } }

    /// <summary>
    /// Activates every inactive entry of the type; the stack is repositioned only if at least one
    /// changed.
    /// </summary>
    public void Show(TopHintType topHintType)
    {
        bool needUpdate = false;
        foreach (var topHintObj in _list)
        {
            if (topHintObj.topHintType == topHintType && !topHintObj.hintObj.active)
            {
                topHintObj.hintObj.SetActiveRecursively(true);
                needUpdate = true;
            }
        }
        if (needUpdate)
        {
            RePosition();
        }
    }

    public void Hide(TopHintType topHintType)
    {
        bool needUpdate = false;
        foreach (var topHintObj in _list)
        {
            if (topHintObj.topHintType == topHintType)
            {
                if (topHintObj.hintObj == null) //当_list默认是调用default构造，而没有调用带参的构造函数时，这里不能if (topHintObj.topHintType == topHintType)排除性空null
                    continue;
                if (topHintObj.hintObj.active)
                {
                    topHintObj.hintObj.SetActiveRecursively(false);
                    needUpdate = true;
                }
            }
        }
        if (needUpdate)
        {
            RePosition();
        }
    }

    public void HideAll()
    {
        foreach (var topHintObj in _list)
        {
            topHintObj.hintObj.SetActiveRecursively(false);
        }
    }

    public void RePosition()
    {
        var current = startPosition;
        foreach (var topHintObj in _list)
        {
            // Hidden entries take no space. Example: start (0,0,0), dir up, active heights 4.8 and
            // 4 give positions 0 and 4.8, and a top of 8.8.
            if (!topHintObj.hintObj.active) continue;
            topHintObj.hintObj.transform.position = current;
            current += dir * topHintObj.height;
        }
        _topPosition = current;
    }

    public void Clear()
    {
        foreach (var topHintObj in _list)
        {
            // Destroys the objects outright rather than returning them to any pool, then empties
            // the list.
            UnityEngine.Object.Destroy(topHintObj.hintObj);
        }
        _list.Clear();
    }
}
