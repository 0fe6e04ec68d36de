/*
 * Static level progress that any caller can share: a cleared flag, an arrow flag, a fail counter,
 * the current level number and a pointer position. Static fields keep their values across scene
 * loads, so callers must reset the cleared flag and the fail counter themselves when a level
 * starts.
 */
using UnityEngine;

namespace Utility
{
    public static class LevelState
    {
        static bool cleared;
        /// <summary>
        /// Starts true. Unlike cleared, this field is public, so callers can also set it directly
        /// instead of using the methods below.
        /// </summary>
        public static bool needarrow = true;
        /// <summary>
        /// Starts at 0 by default and only changes through the increase and reset methods below.
        /// </summary>
        static int failCounter;
        public static int CurrentLevel;
        public static Vector3 pointer;

        public static void MakelevelCleared()
        {
            cleared = true;
        }

        public static void levelUncleared()
        {
            cleared = false;
        }

        public static bool levelCleared()
        {
            return cleared;
        }

        public static bool isArrowNeeded()
        {
            return needarrow;
        }

        public static void makeArrowNeeded()
        {
            needarrow = true;
        }

        public static void ArrowNotNeeded()
        {
            needarrow = false;
        }

        public static void increasefailCounter()
        {
            failCounter++;
        }

        public static int getfailCounter()
        {
            return failCounter;
        }
        public static void resetfailCounter()
        {
            failCounter = 0;
        }
    }
}
