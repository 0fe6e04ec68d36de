/*
 * Holds the items an AI character can show in its hands.
 */
using UnityEngine;

namespace Virtual.AI
{
    public class AIController : MonoBehaviour
    {
        public GameObject[] m_InHandItems;
    }
}
