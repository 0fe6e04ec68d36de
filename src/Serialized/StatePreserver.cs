using System;
using UnityEngine;

namespace Serialized
{
    /// <summary>
    /// An object hidden for a cut scene, and whether it was shown before.
    /// </summary>
    [Serializable]
    public class StatePreserver
    {
        public GameObject item;
        public bool preState;
    }
}
