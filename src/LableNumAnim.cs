/*
 * Counts a label from one integer to another in a fixed number of steps. SetAnimation stores the
 * range and the step size and enables the component. Update then moves at most one step per frame,
 * and only once 0.01 s of real time per step has passed. On the last step it writes the exact
 * target, disables itself and calls the finish callback with 0.
 */
using UnityEngine;

[AddComponentMenu("UI/Items/LableNumAnim")]
public class LableNumAnim : MonoBehaviour
{
	public UILabel target;
    protected float timeInterval = 0.01f;

    protected int mCurrent;
    protected int mStep;
    protected float mInterval;
    protected int mTotalTimes;

    protected int mFrom;
    protected int mTo;
    protected float mStartTime;
    protected ItemButton.OnButtonIdxPressedDelegate OnFinishCallback = null;
    public void SetAnimation(int from, int to, int changeTimes = 50, ItemButton.OnButtonIdxPressedDelegate onFinish = null, bool isBegin = true)
    {
		mFrom = from;
		mTo = to;

		// Step size: 0 to 100 over 50 changes gives 2. Float division keeps fractional steps. With
		// changeTimes 0, Update finishes on its first pass.
		mInterval = (to - from)/((float)changeTimes);
        mStep = 0;
        mTotalTimes = changeTimes;
		enabled = isBegin;
		mStartTime = Time.realtimeSinceStartup;
        OnFinishCallback = onFinish;
	}
	
	void Update()
	{
		if (target == null)
		{
			target = GetComponent<UILabel>();
		}
		if (target != null)
		{
            if (mStep >= mTotalTimes)
            {
                target.text = mTo.ToString();
                enabled = false;
                if (OnFinishCallback != null)
                {
                    OnFinishCallback(0);
                }
            }
            else if (Time.realtimeSinceStartup - mStartTime > (mStep) * timeInterval)
            {
                mStep++;
                target.text = System.Convert.ToInt32(mFrom + mInterval*mStep).ToString("D");
            }
		}
	} 
}
