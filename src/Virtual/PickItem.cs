/*
 * Records what a pick point picks up and, when isNextState is set, shows nextState on
 * UpdateNextState.
 */
using UnityEngine;

namespace Virtual
{
    public class PickItem : MonoBehaviour
    {
        public GameObject nextState;
        public GameObject item;
        public bool isNextState;

        public void UpdateNextState()
        {
            if (isNextState)
            {
                nextState.SetActive(true);
            }
        }
    }
}
