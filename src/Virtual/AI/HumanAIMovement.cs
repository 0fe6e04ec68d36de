/*
 * Drives a character's NavMeshAgent and its Animator walk and run flags. The character either
 * walks to a given target or cycles through patrol points, and isPetrolling tells which.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Virtual.AI
{
    public class HumanAIMovement : MonoBehaviour
    {
        public bool isPetrolling;
        public Transform[] petrolPoints;
        int m_PetrolPoint;

        public void setDestination(Transform target)
        {
            // Keeps whatever stopping distance the agent already has.
            setDestination(target, GetComponent<NavMeshAgent>().stoppingDistance);
        }

        /// <summary>
        /// Walks to target and stops stoppingDistance short of it; patrolling ends.
        /// </summary>
        public void setDestination(Transform target, float stoppingDistance)
        {
            NavMeshAgent agent = GetComponent<NavMeshAgent>();
            // The agent is re-enabled and unstopped before the new destination, which undoes
            // DeactivateAI or an earlier stop.
            agent.enabled = true;
            agent.isStopped = false;
            agent.stoppingDistance = stoppingDistance;
            agent.SetDestination(target.position);
            isPetrolling = false;
            GetComponent<Animator>().SetBool("walk", true);
        }

        public void PetrollingSetUp()
        {
            isPetrolling = true;
            // Each call heads to the current point and then advances the index with wraparound;
            // with two points, calls go to 0, 1, 0, and so on.
            GetComponent<NavMeshAgent>().SetDestination(petrolPoints[m_PetrolPoint].position);
            m_PetrolPoint = (m_PetrolPoint + 1) % petrolPoints.Length;
        }

        public void Run()
        {
            GetComponent<Animator>().SetBool("run", true);
        }

        public void ActivateAI()
        {
            GetComponent<NavMeshAgent>().enabled = true;
            enabled = true;
        }

        public void DeactivateAI()
        {
            // This component stays enabled here, although ActivateAI turns it on.
            GetComponent<NavMeshAgent>().enabled = false;
            isPetrolling = false;
        }
    }
}
