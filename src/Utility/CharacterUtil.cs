using Managers;
using UnityEngine;

namespace Utility
{
    public static class CharacterUtil
    {
        public static GameObject player()
        {
            return LevelManager.instance.m_Player;
        }

        /// <summary>
        /// Aims the arrow under person at target. The arrow shows only when asked and while the
        /// level still needs it.
        /// </summary>
        public static void ArrowToLook(GameObject person, Transform target, bool show)
        {
            Pointer arrow = person.GetComponentInChildren<Pointer>(true);
            arrow.point = target;
            arrow.gameObject.SetActive(show && LevelState.isArrowNeeded());
        }

        public static void PlayerArrowToLook(Transform target, bool show)
        {
            ArrowToLook(player(), target, show);
        }
    }
}
