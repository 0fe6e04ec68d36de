using UnityEngine;

namespace Virtual
{
    public class PlayerController : MonoBehaviour
    {
        public GameObject[] m_InHandItems;
        [HideInInspector]
        public bool UpdateNext;

        /// <summary>
        /// Without a next state to carry on with, the hands are empty.
        /// </summary>
        public void checkNextState()
        {
            if (!UpdateNext)
            {
                for (int i = 0; i < m_InHandItems.Length; i++)
                {
                    m_InHandItems[i].SetActive(false);
                }
            }
        }
    }
}
