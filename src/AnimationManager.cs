/*
 * Plays and controls clips on an AnimationInterface's animated sprite, and caches each clip name's
 * index so later plays go by index. One AnimationRecord exists per animation name. Every interface
 * whose sprite uses an animation of that name shares it, so the first name-based Play on any of
 * them fills the cache for all. Only Play reads or sets the record; the other methods pass
 * straight to the sprite.
 */
using System.Collections.Generic;
using UnityEngine;

class AnimationRecord
{
    public tk2dSpriteAnimation anim;
    /// <summary>
    /// Maps a clip name to the index the sprite returned the first time that clip played. Entries
    /// are added once and never removed.
    /// </summary>
    public System.Collections.Generic.SortedDictionary<string, int> idDictionary = new System.Collections.Generic.SortedDictionary<string, int>();
    public AnimationRecord(tk2dSpriteAnimation a)
    {
        anim = a;
    }
};

class AnimationManager
{
    class Nested
    {
        /// <summary>
        /// Built by the type initialisation of Nested, no later than the first read of Instance.
        /// </summary>
        internal static readonly AnimationManager instance = new AnimationManager();
    }

    List<AnimationRecord> _animationRecordsList = new List<AnimationRecord>();
    private AnimationManager() { }
    // The play source a behaviour step passes to Unit.PlayClip: the same as a plain state play (2).
    public enum LoopParam { STEP = 2 }

    public static AnimationManager Instance
    {
        get
        {
            return Nested.instance;
        }
    }

    public void Play(AnimationInterface ani, string clip, float speedScale = 1)
    {
        // find the record pointer.
        if (ani.animationRecord == null)
        {
            bool flag = false;
            foreach (AnimationRecord record in this._animationRecordsList)
            {
                // Matches by animation name, not by object identity, so two animations with the
                // same name share one index cache.
                if (record.anim.name == ani.animatedSprite.anim.name)
                {
                    flag = true;
                    ani.animationRecord = record;
                    break;
                }
            }

            if (!flag)
            {
                AnimationRecord record = new AnimationRecord(ani.animatedSprite.anim);
                this._animationRecordsList.Add(record);
                ani.animationRecord = record;
            }
        }
        int index;
        // Example: the first Play(ani, "walk") plays by name and stores the returned index, say 3.
        // Later calls find "walk" and play index 3 directly.
        if (ani.animationRecord.idDictionary.ContainsKey(clip))
        {
            ani.animationRecord.idDictionary.TryGetValue(clip, out index);
            ani.animatedSprite.Play(index, false, speedScale);
        }
        else
        {
            index = ani.animatedSprite.Play(clip, speedScale);
            ani.animationRecord.idDictionary.Add(clip, index);
        }
    }

    // Stop
    public void Stop(AnimationInterface ani)
    {
        ani.animatedSprite.Stop();
    }

    // isPlaying
    public bool IsPlaying(AnimationInterface ani)
    {
        return ani.animatedSprite.isPlaying();
    }

    // Pause
    public void Pause(AnimationInterface ani)
    {
        ani.animatedSprite.Pause();
    }

    //resume
    public void Resume(AnimationInterface ani)
    {
        ani.animatedSprite.Resume();
    }

    // isPause
    public bool IsPause(AnimationInterface ani)
    {
        return ani.animatedSprite.paused;
    }
}
