// tk2d stand-in: sprites and the clip player (frames over time, event frames, completion), with placeholder clips for missing art.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteAnimationFrame
{
	public int spriteId;
	public bool triggerEvent;
	public string eventInfo = "";
	public int eventInt;
	public float eventFloat;
}

public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, LoopSection, Once, PingPong, Single }

	public string name = "";
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 30f;
	public int loopStart;
	public WrapMode wrapMode = WrapMode.Loop;
}

/// <summary>A library of clips.</summary>
public class tk2dSpriteAnimation : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	public int GetClipIdByName(string clipName)
	{
		for (int i = 0; clips != null && i < clips.Length; i++)
			if (clips[i] != null && clips[i].name == clipName) return i;
		return -1;
	}
}

public class tk2dBaseSprite : MonoBehaviour
{
	public Vector3 scale = Vector3.one;
	public Color color = Color.white;

	/// <summary>Nothing is drawn here, so there is no mesh to rebuild.</summary>
	public void RefreshGeometry() { }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dAnimatedSprite : tk2dSprite
{
	public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);
	public delegate void AnimationEventDelegate(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum);

	/// <summary>Ids of placeholder clips start here, so they never meet a library's own ids.</summary>
	const int PlaceholderBase = 1 << 20;
	const int PlaceholderFrames = 4;
	const float PlaceholderFps = 12f;
	static readonly List<tk2dSpriteAnimationClip> sPlaceholders = new List<tk2dSpriteAnimationClip>();

	public AnimationCompleteDelegate animationCompleteDelegate;
	public AnimationEventDelegate animationEventDelegate;
	/// <summary>When set, the clip advances only through Run(dt), not in Update.</summary>
	public bool bManuUpdate;
	/// <summary>Projectile origin on the current frame, as fractions of the sprite's extents.</summary>
	public Vector2 triggerPos = Vector2.zero;
	/// <summary>True when the current frame is stored turned in the atlas; never so without art.</summary>
	public bool flipped;

	tk2dSpriteAnimation mAnim;
	tk2dSpriteAnimationClip mClip;
	int mClipId = -1;
	float mClipTime;
	float mSpeed = 1f;
	int mFrame = -1;
	bool mLoop;
	bool mPlaying;
	bool mPaused;

	public tk2dSpriteAnimation anim
	{
		get
		{
			if (mAnim == null) mAnim = GetComponent<tk2dSpriteAnimation>();
			if (mAnim == null) mAnim = gameObject.AddComponent<tk2dSpriteAnimation>();
			return mAnim;
		}
		set { mAnim = value; }
	}

	public bool paused { get { return mPaused; } }
	public int clipId { get { return mClipId; } }
	public tk2dSpriteAnimationClip CurrentClip { get { return mClip; } }

	public bool isPlaying() { return mPlaying; }

	/// <summary>Plays the named clip; a clip the library lacks becomes a placeholder. Returns the clip id for Play(int, ...).</summary>
	public int Play(string name) { return Play(name, 1f, false); }

	public int Play(string name, float speed) { return Play(name, speed, false); }

	/// <summary>loop forces the clip to repeat whatever its own wrap mode says.</summary>
	public int Play(string name, float speed, bool loop)
	{
		int id = anim.GetClipIdByName(name);
		if (id < 0) id = PlaceholderId(name);
		Play(id, loop, speed);
		return id;
	}

	public void Play(int id, bool loop) { Play(id, loop, 1f); }

	public void Play(int id, bool loop, float speed)
	{
		mClipId = id;
		mClip = GetClip(id);
		mSpeed = speed;
		mLoop = loop;
		mClipTime = 0f;
		mFrame = -1;
		mPlaying = true;
		mPaused = false;
		SetFrame(0);
	}

	public void Stop() { mPlaying = false; mPaused = false; }

	public void Pause() { mPaused = true; }

	public void Resume() { mPaused = false; }

	/// <summary>Drops the callbacks and stops, before the sprite goes back to a pool.</summary>
	public void Clean()
	{
		animationEventDelegate = null;
		animationCompleteDelegate = null;
		Stop();
	}

	void Update()
	{
		if (!bManuUpdate) Advance(Time.deltaTime);
	}

	/// <summary>Advances a manually updated sprite by dt seconds.</summary>
	public void Run(float dt)
	{
		if (bManuUpdate) Advance(dt);
	}

	void Advance(float dt)
	{
		if (!mPlaying || mPaused || mClip == null) return;
		int count = mClip.frames.Length;
		if (count == 0) { Finish(); return; }
		mClipTime += dt * mClip.fps * mSpeed;
		int frame = (int)mClipTime;
		tk2dSpriteAnimationClip.WrapMode mode = mLoop ? tk2dSpriteAnimationClip.WrapMode.Loop : mClip.wrapMode;
		switch (mode)
		{
			case tk2dSpriteAnimationClip.WrapMode.Loop:
				while (mFrame < frame) SetFrame((mFrame + 1) % count, mFrame + 1);
				break;
			case tk2dSpriteAnimationClip.WrapMode.LoopSection:
				int start = Mathf.Clamp(mClip.loopStart, 0, count - 1);
				while (mFrame < frame)
				{
					int next = mFrame + 1;
					SetFrame(next < count ? next : start + (next - start) % (count - start), next);
				}
				break;
			case tk2dSpriteAnimationClip.WrapMode.PingPong:
				int period = Mathf.Max(1, count * 2 - 2);
				while (mFrame < frame)
				{
					int next = (mFrame + 1) % period;
					SetFrame(next < count ? next : period - next, mFrame + 1);
				}
				break;
			default:
				while (mFrame < frame && mFrame < count - 1) SetFrame(mFrame + 1);
				if (frame >= count) Finish();
				break;
		}
	}

	void SetFrame(int index) { SetFrame(index, index); }

	/// <summary>Shows frame index (step counts the frames played since Play) and raises its event.</summary>
	void SetFrame(int index, int step)
	{
		mFrame = step;
		if (mClip == null || index < 0 || index >= mClip.frames.Length) return;
		tk2dSpriteAnimationFrame frame = mClip.frames[index];
		if (frame != null && frame.triggerEvent && animationEventDelegate != null)
			animationEventDelegate(this, mClip, frame, index);
	}

	void Finish()
	{
		mPlaying = false;
		if (animationCompleteDelegate != null) animationCompleteDelegate(this, mClipId);
	}

	tk2dSpriteAnimationClip GetClip(int id)
	{
		if (id >= PlaceholderBase && id - PlaceholderBase < sPlaceholders.Count) return sPlaceholders[id - PlaceholderBase];
		tk2dSpriteAnimationClip[] clips = anim.clips;
		if (clips != null && id >= 0 && id < clips.Length && clips[id] != null) return clips[id];
		return sPlaceholders[PlaceholderId("#" + id) - PlaceholderBase];
	}

	/// <summary>
	/// The stand-in for a clip whose art is missing: a few frames played once, the last one raising the
	/// event, so an attack or skill still lands once per play. Shared by name, so ids stay the same
	/// across sprites (AnimationManager caches them per library name).
	/// </summary>
	static int PlaceholderId(string name)
	{
		for (int i = 0; i < sPlaceholders.Count; i++)
			if (sPlaceholders[i].name == name) return PlaceholderBase + i;
		tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip();
		clip.name = name;
		clip.fps = PlaceholderFps;
		clip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Once;
		clip.frames = new tk2dSpriteAnimationFrame[PlaceholderFrames];
		for (int i = 0; i < PlaceholderFrames; i++) clip.frames[i] = new tk2dSpriteAnimationFrame();
		clip.frames[PlaceholderFrames - 1].triggerEvent = true;
		sPlaceholders.Add(clip);
		return PlaceholderBase + sPlaceholders.Count - 1;
	}

	/// <summary>
	/// The sprite's extents in world units around its foot point: x left, y right, z top, w bottom
	/// (a 1 x 1 quad under its scale, as no art gives it a size).
	/// </summary>
	public Vector4 GetPositionCorner()
	{
		float w = Mathf.Abs(scale.x), h = Mathf.Abs(scale.y);
		return new Vector4(-w * 0.5f, w * 0.5f, h, 0f);
	}
}
