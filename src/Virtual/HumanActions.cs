/*
 * Sets Animator parameters on whichever person is passed in. SitDown and Sleep turn on their bool
 * and store the pose number, and GetUp and WakeUp turn the bool off. The class holds no state, so
 * one instance serves every person.
 */
using UnityEngine;

namespace Virtual
{
    /// <summary>
    /// Poses a person through their Animator: "sit" or "sleep" with the "pose" variant.
    /// </summary>
    public class HumanActions
    {
        public void SitDown(GameObject person, int pose)
        {
            person.GetComponent<Animator>().SetBool("sit", true);
            person.GetComponent<Animator>().SetInteger("pose", pose);
        }

        public void Sleep(GameObject person, int pose)
        {
            person.GetComponent<Animator>().SetBool("sleep", true);
            person.GetComponent<Animator>().SetInteger("pose", pose);
        }

        public void GetUp(GameObject person)
        {
            person.GetComponent<Animator>().SetBool("sit", false);
        }

        public void WakeUp(GameObject person)
        {
            person.GetComponent<Animator>().SetBool("sleep", false);
        }
    }
}
