// Stand-in for the Unity engine's navigation module (part of the host program, not rebuilt here):
// the agent keeps its settings and destination and does not walk.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public bool isStopped;
        public float stoppingDistance;
        public float speed = 3.5f;
        public Vector3 destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }
    }
}
