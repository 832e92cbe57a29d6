/*
 * Base for adjusters whose Init runs only once before adjusting, plus screen checks against a
 * 960x640 standard.
 */
using System;
using UnityEngine;

public class ItemAdjusterBase : MonoBehaviour
{
	protected const int StandardWidth = 960;
	protected const int StandardHeight = 640;

	protected bool _hasInited;

	protected virtual void Init()
	{
		if (_hasInited)
		{
			return;
		}

		_hasInited = true;
	}

	public virtual void StartAdjust()
	{
		if (!_hasInited)
		{
			this.Init();
		}
	}

	public static bool IsIPad()
	{
		return IsPadOnWindows();
	}

	public static bool IsPadOnWindows()
	{
		return false; //先以float值校正ipad，不用ipad来检验
	}

	public static bool Is3and2Resolution()
	{
		// True when width over height is within 0.01 of 1.5, as for 960x640.
		return (Math.Abs((float) Screen.width / Screen.height - 1.5f) < 0.01f);
	}
}
