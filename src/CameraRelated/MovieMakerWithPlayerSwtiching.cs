using Managers;
using UnityEngine;

namespace CameraRelated
{
    public class MovieMakerWithPlayerSwtiching : MonoBehaviour
    {
        /// <summary>
        /// Points the player camera at the player that PlayerSwitching picked.
        /// </summary>
        public void SetUpNewPlayer()
        {
            LevelManager.instance.m_PlayerCamera.GetComponent<VehicleCamera>().target = LevelManager.instance.m_Player.transform;
        }
    }
}
