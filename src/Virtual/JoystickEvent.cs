/*
 * Stops the walk animation by clearing the Animator's "walk" bool.
 */
using UnityEngine;

namespace Virtual
{
    public class JoystickEvent : MonoBehaviour
    {
        public void Stop()
        {
            GetComponent<Animator>().SetBool("walk", false);
        }
    }
}
