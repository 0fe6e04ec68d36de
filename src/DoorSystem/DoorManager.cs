/*
 * Opens and closes a door by setting the "open" bool on the Animator of the same object.
 */
using UnityEngine;

namespace DoorSystem
{
    public class DoorManager : MonoBehaviour
    {
        public void ManullayOpenDoor()
        {
            GetComponent<Animator>().SetBool("open", true);
        }

        public void ManullayCloseDoor()
        {
            GetComponent<Animator>().SetBool("open", false);
        }
    }
}
