/*
 * Static fields that any script can read or write: a player-death flag, a list of names, several
 * counters and a name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Utility
{
    public static class LevelObjectsController
    {
        public static bool isPlayerDead = false;
        public static List<string> Names = new List<string>();
        public static int mCars=0, mHits=0, mPeople=0, mAnimals=0;
        public static string mName=string.Empty;
    }
}
