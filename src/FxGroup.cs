/*
 * Keeps a number of copies of one prefab under this transform and lays them out in centered rows.
 * Refresh loads the prefab once, adds or destroys copies until the count matches, and then
 * repositions all of them.
 */
using System.Collections.Generic;
using UnityEngine;

class FxGroup : MonoBehaviour
{
    public string prefabPath;

    private GameObject _prefab;
    public float h = 1.5f;
    public float w = 1.0f;
    public float space = 0.2f;
    public int maxPreLine = 10;

    private readonly List<GameObject> _objList = new List<GameObject>();
    
    public void Refresh(int number)
    {
        if(_prefab == null)
        {
            // The prefab is cached after the first load; changing prefabPath later has no effect.
            _prefab =Resources.Load(prefabPath) as GameObject;
        }

        int cur = _objList.Count;
        if (cur < number)
        {
            for (int i = cur; i < number; ++i)
            {
                GameObject obj = Instantiate(_prefab) as GameObject;

                // The scale is saved before reparenting and restored afterwards, so the copy keeps
                // the prefab's own scale.
                Vector3 scale = obj.transform.localScale;

                obj.transform.parent = transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localRotation = Quaternion.identity;

                obj.transform.localScale = scale;

                _objList.Add(obj);
            }
        }
        else if (cur > number)
        {
            for (int i = number; i < cur; ++i)
            {
                GameObject obj = _objList[i];
                obj.transform.parent = null;
                Destroy(obj);
            }

            // Example: with 8 copies, Refresh(5) destroys indices 5 to 7 and removes those 3
            // entries.
            _objList.RemoveRange(number, cur - number);
        }

        Repositon();
    }

    void Repositon()
    {
        int n = _objList.Count;

        int lineMax = maxPreLine;
        // The width is worked out from the items in one full row (lineMax + 1, see below),
        // or from n when there are fewer.
        int perRow = Mathf.Min(n, lineMax + 1);
        // Example: 3 items with w 1 and space 0.2 give 3 × 1.2 − 0.2 = 3.4, so the items sit at x
        // −1.7, −0.5 and 0.7.
        float lineWidth = perRow * (w + space) - space;

        Vector3 pos = new Vector3(-lineWidth * 0.5f, 0, 0);
        int line = 0;
        foreach (var obj in _objList)   
        {
            obj.transform.localPosition = pos;
            // The counter runs from 0 to lineMax before it wraps, so a row of maxPreLine 10 holds
            // 11 items and each new row starts h higher.
            if(line < lineMax)
            {
                ++line;
                pos.x += w + space;
            }
            else
            {
                line = 0;
                pos.x = -lineWidth * 0.5f;
                pos.y += h;
            }
        }
    }
}
