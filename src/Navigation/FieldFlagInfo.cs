/*
 * Serializable settings for one area flag.
 */
using UnityEngine;

namespace Navigation
{
    [System.Serializable]
    internal class FieldFlagInfo
    {
        public int idx = 0;
        public int cost = 0;
        public string name = string.Empty;
        public bool canWalk = true;
        public Color color = Color.black;
        public Color selColor = Color.white;

        /// <summary>
        /// One bit per idx, so idx 3 gives 8.
        /// </summary>
        public int Flag { get { return 1 << idx; } }
    }
}
