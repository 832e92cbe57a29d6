/*
 * Spawns floating text from pooled prefabs and keeps a short stack of on-screen messages.
 * ThrowEffect takes an object from ObjectPoolManager, parents or scales it by target, and starts
 * its LeTextAnimator. Screen effects are also kept in a shared list of at most five, restacked
 * upward on each new one, with the oldest evicted. Removal goes back through ObjectPoolManager
 * using the animator's resourcePath.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class LeTextAnimatorManager 
{
    /// <summary>
    /// Cap on tracked screen texts; adding one at the cap first evicts the oldest.
    /// </summary>
    private const int _maxAnimator = 5;
    public static readonly Color Red = new Color(1f, 0.19607843f, 0.19607843f);
    private static readonly List<LeTextAnimator> _animators = new List<LeTextAnimator>();
	/// <summary>
	/// 丟出特定的. 如果不是在 screenEffect 中, 是在怪物/玩家身上產生跳動數字的, 就 attach 到 level 下
	/// </summary>
	/// <param name="path"></param>
	/// <param name="txt"></param>
	/// <param name="pos"></param>
	/// <param name="color"></param>
	/// <param name="screenEffect"></param>
	/// <param name="bClear"></param>
    public static void ThrowEffect(string path, string txt, Vector3 pos, Color color, bool screenEffect = false, bool bClear = false)
    {
        if (bClear)
        {
            ClearAnimator();
        }

        GameObject textObj = ObjectPoolManager.Instance.CreateObject(path);
        Vector3 localScale = Vector3.one;
        if (!screenEffect)
        {
            // World texts get unit scale under the level's UI and are not tracked, so
            // ClearAnimator and the cap never touch them.
            Level.Instance.AttachGameUI(textObj.transform);
            textObj.transform.localScale = localScale;
        }
        else
        {
            localScale = UIManager.Instance.uiRoot.transform.localScale;
            textObj.transform.localScale = localScale;
        }


	    LeTextAnimator leTextAnima = textObj.GetComponent<LeTextAnimator>();
	    leTextAnima.Init(path);
        leTextAnima.PlayAnim(txt, pos, color, localScale);
        if (screenEffect)
        {
            // The new text stays at pos and the older ones are stacked above it, newest nearest,
            // so the first list entry is the highest and the first evicted.
            pos.y += leTextAnima.GetHeight();
            RePosition(pos);
            if (_animators.Count >= _maxAnimator)
            {
                RemoveAnimator(_animators[0]);
            }
            _animators.Add(leTextAnima);
        }
    }

	/// <summary>
	/// 底下會聯通 ThrowEffect() . 丟出畫面上, 三行爽文字
	/// </summary>
	/// <param name="path">prefab 路徑</param>
	/// <param name="txt"></param>
	/// <param name="color"></param>
	/// <param name="bClear"></param>
	/// <param name="offY">哪高 hardcord 為 0.618</param>
    public static void ThrowScreenEffect(string path, string txt, Color color, bool bClear = false, float offY = 0f)
    {
		// 0.618 經驗數據值, 進入了黃金比例帶
        Vector3 pos = UIManager.Instance.uiCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.618f + offY, -1.0f));
        ThrowEffect(path, txt, pos, color, true, bClear);
    }

    public static void RePosition(Vector3 startPos)
    {
        // Walks from newest to oldest, placing each text at startPos and raising startPos by that
        // text's height; null entries are skipped without taking space.
        int animatorCount = _animators.Count;
        for (int i = animatorCount - 1; i >= 0; --i)
        {
            LeTextAnimator textAnima = _animators[i];
            if (textAnima == null)
            {
                continue;
            }

            textAnima.transform.position = startPos;
            startPos.y += textAnima.GetHeight();
        }
    }

    public static LeTextAnimator GetHighestText()
    {
        if (_animators.Count == 0)
        {
            return null;
        }

        // Sorts a copy so the tracked order used for stacking and eviction is kept.
        List<LeTextAnimator> sorted = new List<LeTextAnimator>(_animators);
        sorted.Sort(new AnimatorPositionYComparer());
        return sorted[sorted.Count - 1];
    }

    public static void RemoveAnimator(LeTextAnimator animator)
    {
        if (animator != null && animator.gameObject != null)
        {
            ObjectPoolManager.Instance.RemoveObject(animator.resourcePath, animator.gameObject);
        }
        // Also runs for an animator that is not tracked, in which case List.Remove does nothing.
        _animators.Remove(animator);
    }

    public static void ClearAnimator()
    {
        for (int i = 0; i < _animators.Count; ++i)
        {
            if (_animators[i] != null && _animators[i].gameObject != null)
            {
                ObjectPoolManager.Instance.RemoveObject(_animators[i].resourcePath, _animators[i].gameObject);
            }
        }
        _animators.Clear();
    }

    class AnimatorPositionYComparer : IComparer<LeTextAnimator>
    {
        public int Compare(LeTextAnimator x, LeTextAnimator y)
        {
            var xPosY = x.transform.position.y;
            var yPosY = y.transform.position.y;
            // The difference is scaled by 1000 and truncated, so heights within 0.001 compare as
            // equal. Example: 0.0004 apart gives 0.
            return (int)((xPosY - yPosY) * 1000);
        }
    }
}
