/*
 * Plays a timed sequence of scale, move, fade and wait steps on a child UILabel. PlayAnim sets the
 * label's text, color and position, gets or adds one animator component per step type on this
 * object, and starts the first step; each later step starts once its startTime has elapsed after
 * the previous step started. Update counts that delay down and keeps the label shown. Once every
 * step has started and no animator reports playing, it hands the object to LeTextAnimatorManager
 * to be returned to the pool.
 */
using UnityEngine;

public class LeTextAnimator : MonoBehaviour
{
	// animation data
	[System.Serializable]
	public class AnimData
	{
		public AnimType type;
		/// <summary>
		/// Delay after the previous step starts, not time from the start of the sequence; the
		/// step's duration is endTime - startTime.
		/// </summary>
		public float startTime;
		public float endTime = 0.5f;
		public float startScale = 0.5f;
		public float endScale = 1.0f;
		public Vector3 startPos = Vector3.zero;
		public Vector3 endPos = Vector3.zero;
		public float startAlpha = 1.0f;
		public float endAlpha;
	}

	// anim type
	public enum AnimType
	{
		scale,
		trans,
		alpha,
		timer,
	}

	[System.Serializable]
	public class PlayerInfo
	{
		public string textName;
		public bool bLoop;
		public Color color;
		public string txt;
		public float size;
		public UIWidget.Pivot pivot = UIWidget.Pivot.Center;
	}

	public AnimData[] animDatas;
	public string resourcePath;

	UILabel _textObj;
	LeIAnimator[] _animators;
	int _playIdx;
	bool _start;
	bool _bPlaying;
	float _timer;
	Vector3 _scale;


	public void Init(string path)
	{
		// resourcePath is the pool key LeTextAnimatorManager uses to return this object.
		resourcePath = path;
		Start();
	}

	void Start()
	{
		// Guard so Unity's own Start call and the explicit calls from Init and PlayAnim run the
		// setup only once.
		if (_start)
		{
			return;
		}

		_start = true;
		_bPlaying = false;
		if (_textObj == null)
		{
			_textObj = gameObject.GetComponentInChildren<UILabel>();
		}
	}

	public float GetHeight()
	{
		// Before PlayAnim has run this still yields 0, since _scale is the zero vector.
		if (_textObj == null)
		{
			return 0.0f;
		}
		return _textObj.transform.localScale.y * _textObj.relativeSize.y * _scale.y;
	}

	public void PlayAnim(string txt, Vector3 pos, Color color, Vector3 scale)
	{
		if (!_start)
		{
			Start();
		}

		// 文字擺放
		if (_textObj == null)
		{
			return;
		}

		_textObj.color = color;
		_scale = scale;

		transform.position = pos;
		
		_textObj.text = txt;



		// Components are looked up by type, so two steps of the same type share one component;
		// PlayNext re-applies each step's settings just before activating it, so a later step's
		// setup does not replace an earlier one's before it runs.
		_animators = new LeIAnimator[animDatas.Length];
		for (int i = 0; i < animDatas.Length; ++i)
		{
			if (animDatas[i].type == AnimType.scale)
			{
				LeAnimatorScale anim = gameObject.GetComponent<LeAnimatorScale>();
				if (anim == null)
				{
					anim = gameObject.AddComponent<LeAnimatorScale>();
				}

				anim.animTime = animDatas[i].endTime - animDatas[i].startTime;
				anim.originalScale = new Vector3(animDatas[i].startScale, animDatas[i].startScale, 1.0f);
				anim.pressScale = new Vector3(animDatas[i].endScale, animDatas[i].endScale, 1.0f);
				anim.Reset();
				_animators[i] = anim;
			}
			else if (animDatas[i].type == AnimType.trans)
			{

				LeAnimatorTrans anim = gameObject.GetComponent<LeAnimatorTrans>();
				if (anim == null)
				{
					anim = gameObject.AddComponent<LeAnimatorTrans>();
				}

				anim.animTime = animDatas[i].endTime - animDatas[i].startTime;
				// Start and end offsets are scaled like the text and added to the local position
				// reached after placing the object at pos.
				anim.backPosition = Vector3.Scale(animDatas[i].startPos, scale) + transform.localPosition;
				anim.forwardPosition = Vector3.Scale(animDatas[i].endPos, scale) + transform.localPosition;
				anim.bIsOffPos = false;
				_animators[i] = anim;
				
			}
			else if (animDatas[i].type == AnimType.alpha)
			{
				LeAnimatorAlpha anim = gameObject.GetComponent<LeAnimatorAlpha>();
				if (anim == null)
				{
					anim = gameObject.AddComponent<LeAnimatorAlpha>();
				}

				anim.animTime = animDatas[i].endTime - animDatas[i].startTime;
				anim.delay = 0.0f;
				anim.backAlpha = animDatas[i].startAlpha;
				anim.forwardAlpha = animDatas[i].endAlpha;
				anim.ResetUIWidget(_textObj);
				_animators[i] = anim;
			}
			else if (animDatas[i].type == AnimType.timer)
			{
				LeAnimatorTimer anim = gameObject.GetComponent<LeAnimatorTimer>();
				if (anim == null)
				{
					anim = gameObject.AddComponent<LeAnimatorTimer>();
				}

				anim.animTime = animDatas[i].endTime - animDatas[i].startTime;
				_animators[i] = anim;
			}
			_animators[i].enabled = true;
		}

		enabled = true;
		_playIdx = 0;
		_timer = 0.0f;
		_bPlaying = true;

		// animDatas must hold at least one entry, because PlayNext reads index 0 without a check.
		PlayNext();
	}


	/// <summary>
	/// Restarts from step 0 with the animators and settings from the last PlayAnim, so PlayAnim
	/// must have run once.
	/// </summary>
	public void RePlay()
	{
		_playIdx = 0;
		_timer = 0.0f;
		_bPlaying = true;

		if (_textObj != null)
		{
			_textObj.gameObject.SetActiveRecursively(true);
		}
		else
		{
			gameObject.renderer.enabled = true;
		}

		LeIAnimator[] animators = gameObject.GetComponents<LeIAnimator>();
		foreach (LeIAnimator animator in animators)
		{
			animator.enabled = true;
		}

		enabled = true;
		
		PlayNext();
	}

	public void StopAnim()
	{
		LeTextAnimatorManager.RemoveAnimator(this);
	}

	/// <summary>
	/// Configures and activates the current step, then loads the next step's delay; a delay of 0 or
	/// less starts that step in the same frame through recursion. Example: start times 0, 0.3 and
	/// 0.2 activate the steps at about 0, 0.3 and 0.5 seconds.
	/// </summary>
	void PlayNext()
	{
		if (animDatas[_playIdx].type == AnimType.scale)
		{
			var anim = _animators[_playIdx] as LeAnimatorScale;
			if (anim != null)
			{
				anim.animTime = animDatas[_playIdx].endTime - animDatas[_playIdx].startTime;
				anim.originalScale = new Vector3(animDatas[_playIdx].startScale, animDatas[_playIdx].startScale, 1.0f);
				anim.pressScale = new Vector3(animDatas[_playIdx].endScale, animDatas[_playIdx].endScale, 1.0f);
			}
		}
		else if (animDatas[_playIdx].type == AnimType.trans)
		{
			var anim = _animators[_playIdx] as LeAnimatorTrans;
			if (anim != null)
			{
				anim.animTime = animDatas[_playIdx].endTime - animDatas[_playIdx].startTime;
				anim.backPosition = Vector3.Scale(animDatas[_playIdx].startPos, _scale) + transform.localPosition;
				anim.forwardPosition = Vector3.Scale(animDatas[_playIdx].endPos, _scale) + transform.localPosition;
			}
		}
		else if (animDatas[_playIdx].type == AnimType.alpha)
		{
			var anim = _animators[_playIdx] as LeAnimatorAlpha;
			if (anim != null)
			{
				anim.animTime = animDatas[_playIdx].endTime - animDatas[_playIdx].startTime;
				anim.delay = 0.0f;
				anim.backAlpha = animDatas[_playIdx].startAlpha;
				anim.forwardAlpha = animDatas[_playIdx].endAlpha;
				anim.ResetUIWidget(_textObj);
			}
		}
		else if (animDatas[_playIdx].type == AnimType.timer)
		{
			var anim = _animators[_playIdx] as LeAnimatorTimer;
			if (anim != null)
			{
				anim.animTime = animDatas[_playIdx].endTime - animDatas[_playIdx].startTime;
			}
		}

		_animators[_playIdx].OnActive();
		_playIdx++;

		if (_playIdx < animDatas.Length)
		{
			_timer = animDatas[_playIdx].startTime;
			if (_timer <= 0.0f)
			{
				PlayNext();
			}
		}
	}

	void Update()
	{
		if (!_bPlaying)
		{
			return;
		}

		if (animDatas == null)
		{
			_bPlaying = false;
			return;
		}

		if (_textObj != null)
		{
			if (!_textObj.gameObject.active)
			{
				_textObj.gameObject.SetActiveRecursively(true);
			}
		}
		else
		{
			if (!gameObject.renderer.enabled)
			{
				gameObject.renderer.enabled = true;
			}
		}



		
		if (_timer > 0.0f)
		{
			_timer -= Time.deltaTime;
		}
		
		// The timer is checked once per frame, so time left over after it crosses zero is not
		// carried into the next step's delay.
		if (_timer <= 0.0f && _playIdx < animDatas.Length)
		{
			PlayNext();
		}

		// Finishes only after the last step has started and every animator is idle.
		if (_playIdx >= animDatas.Length)
		{
			bool isFinished = true;
			for (int i = 0; i < _animators.Length; ++i)
			{
				if (_animators[i].IsPlaying())
				{
					isFinished = false;
					break;
				}
			}

			if (isFinished)
			{
                StopAnim();
			}
		}
	}

    public bool IsPlaying()
    {
        return _bPlaying;
    }
}
