using UnityEngine;

namespace CameraRelated
{
    /// <summary>
    /// Follows the target from behind and above, or, once switched, watches it from
    /// cameraSwitchView[0].
    /// </summary>
    public class VehicleCamera : MonoBehaviour
    {
        public Transform target;
        public Transform[] cameraSwitchView;
        public float distance = 4f;
        public float height = 2f;
        bool m_SwitchView;

        public void CamSwitch()
        {
            m_SwitchView = !m_SwitchView;
        }

        void LateUpdate()
        {
            if (m_SwitchView)
            {
                transform.position = cameraSwitchView[0].position;
            }
            else
            {
                transform.position = target.position - target.forward * distance + Vector3.up * height;
            }
            transform.LookAt(target);
        }
    }
}
