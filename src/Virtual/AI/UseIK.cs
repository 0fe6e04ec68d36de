/*
 * Pins the left and right hands to m_LeftHPosition and m_RightHPosition through the Animator's IK
 * goals at full weight, but only after StartIK; nothing here turns that off again.
 */
using UnityEngine;

namespace Virtual.AI
{
    /// <summary>
    /// Once started, holds both hands at their grip transforms on every IK pass.
    /// </summary>
    public class UseIK : MonoBehaviour
    {
        public Transform m_LeftHPosition, m_RightHPosition;
        bool m_IKActive;

        public void StartIK()
        {
            m_IKActive = true;
        }

        private void OnAnimatorIK(int layerIndex)
        {
            if (m_IKActive)
            {
                Animator animator = GetComponent<Animator>();
                animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1f);
                // Each pass reads both grip transforms, so both must be assigned before StartIK.
                animator.SetIKPosition(AvatarIKGoal.LeftHand, m_LeftHPosition.position);
                animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1f);
                animator.SetIKPosition(AvatarIKGoal.RightHand, m_RightHPosition.position);
            }
        }
    }
}
