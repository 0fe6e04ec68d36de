using UnityEngine;

namespace Managers
{
    public class PlayerSwitching : MonoBehaviour
    {
        public GameObject[] players;

        /// <summary>
        /// Shows players[player], hides the others and makes it the level's player.
        /// </summary>
        public void getPlayer(int player)
        {
            for (int i = 0; i < players.Length; i++)
            {
                players[i].SetActive(i == player);
            }
            LevelManager.instance.m_Player = players[player];
        }
    }
}
