/*
 * Slides a label's root out along one axis, holds it there, then slides it back, tracked by a
 * small state machine. StretchOut sets the text, moves to StretchOut and starts a bounce-in
 * position tween from OriginPosition. When that tween finishes, the state becomes Keep and the
 * hold start time is recorded. While AutoDrawBack is set, Update calls DrawBack once the hold
 * exceeds KeepTime; DrawBack eases back to OriginPosition and returns the state to None. Callers
 * can read the state through GetState.
 */
using UnityEngine;

public class AutoStretchLabel : ItemBase
{
    public enum StretchState
    {
        None,
        StretchOut,
        Keep,
        DrawBack
    }

    public enum Direction
    {
        Vertical,
        Horizonal
    }

    public GameObject TranslateRoot;
    public UILabel DispContent;

    public bool AutoDrawBack = true;
    public bool AutoDisableGameObjectTweenFinished = true;
    public float KeepTime = 3;
    public float StretchOutTime = 0.6f;
    public float DrawBackTime = 0.2f;
    public Vector3 OriginPosition;
    public float StretchDistance;
    public Direction StretchDir = Direction.Horizonal;

    protected StretchState mState;

    // 首次缩放出去
    protected bool mIsOutTweenStart;

    // 首次缩放回来
    protected bool mIsBackTweenStart;

    protected float mStartKeepTime;

    public void StretchOut(string content)
    {
        if (DispContent != null)
        {
            DispContent.text = content;
        }
        mState = StretchState.StretchOut;
        if (TranslateRoot == null)
        {
            // DrawBack tweens TranslateRoot as it stands, so StretchOut should run first to settle
            // the root.
            TranslateRoot = gameObject;
        }

        TweenPosition tweenPos = UITweener.Begin<TweenPosition>(TranslateRoot, StretchOutTime);
        tweenPos.from = OriginPosition;

        Vector3 toPos = new Vector3();
        // Only one axis moves. For example, Horizonal with StretchDistance 100 from (10,0,0)
        // targets (110,0,0).
        toPos.x = OriginPosition.x + (StretchDir == Direction.Horizonal ? StretchDistance : 0);
        toPos.y = OriginPosition.y + (StretchDir == Direction.Vertical ? StretchDistance : 0);
        toPos.z = OriginPosition.z;
        tweenPos.to = toPos;
        tweenPos.style = UITweener.Style.Once;
        tweenPos.onFinished = OnTweenOutFinished;
        tweenPos.method = UITweener.Method.BounceIn;
    }

    private void OnTweenOutFinished(UITweener tween)
    {
        mState = StretchState.Keep;
        // Real time is not affected by timeScale, so the hold lasts KeepTime seconds even when the
        // game is slowed or paused.
        mStartKeepTime = Time.realtimeSinceStartup;
    }

    public void DrawBack()
    {
        // Starts from the same stretched-out point that StretchOut computes, so both tweens cover
        // the same path.
        TweenPosition tweenPos = UITweener.Begin<TweenPosition>(TranslateRoot, DrawBackTime);
        mState = StretchState.DrawBack;
        Vector3 fromPos = new Vector3();
        fromPos.x = OriginPosition.x + (StretchDir == Direction.Horizonal ? StretchDistance : 0);
        fromPos.y = OriginPosition.y + (StretchDir == Direction.Vertical ? StretchDistance : 0);
        fromPos.z = OriginPosition.z;
        tweenPos.from = fromPos;
        tweenPos.to = OriginPosition;
        tweenPos.style = UITweener.Style.Once;
        tweenPos.onFinished = OnTweenBackFinished;
        tweenPos.method = UITweener.Method.EaseOut;
    }

    private void OnTweenBackFinished(UITweener tween)
    {
        mState = StretchState.None;
    }

    public void Update()
    {
        if (mState == StretchState.Keep
            && AutoDrawBack)
        {
            var keepTime = Time.realtimeSinceStartup - mStartKeepTime;
            if (keepTime > KeepTime)
            {
                DrawBack();
            }
        }
    }

    public StretchState GetState()
    {
        return mState;
    }
}
