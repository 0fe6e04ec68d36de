using System;
using UnityEngine;

namespace Serialized
{
    /// <summary>
    /// The objects a level's placements show, in order.
    /// </summary>
    [Serializable]
    public class NextItem
    {
        public int level;
        public Transform[] things;
    }
}
