/*
 * Supplies random numbers that a replay can repeat. Reset seeds one shared System.Random, using
 * the given seed in read mode or a fresh UnityEngine.Random draw otherwise. Reseeding with a
 * stored seed then gives the same sequence again.
 */
using System;
using UnityEngine;

namespace Replays
{
  class Random
  {
    private static bool _readMode;
    private static int _randomSeed = 0;
    private static System.Random random = new System.Random();

    public static void Reset(bool readMode, int seed)
    {
      _readMode = readMode;
      if (!_readMode)
      {
        seed = (int)(UnityEngine.Random.value * 1000000.0f);
      }
      _randomSeed = seed;
      random = new System.Random(_randomSeed);
    }

    public static int GetSeed()
    {
      return _randomSeed;
    }

    /// <summary>
    /// The result has only 100 steps and never reaches max: Range(0, 10) gives 0, 0.1, … 9.9.
    /// </summary>
    public static float Range(float min, float max)
    {
      int rnd = random.Next(0, 100);
      float value = rnd / 100f;
      return min + (max - min) * value;
    }

    public static float value
    {
      get
      {
        int rnd = random.Next(0, 100);
        return rnd / 100f;
      }
    }
  }
}
