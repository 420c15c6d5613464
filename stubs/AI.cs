// Stand-in for the Unity engine's NavMesh agent: the path finding and the motion are the host's, so
// velocity is set from outside.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Component
    {
        public Vector3 destination { get; private set; }
        public Vector3 velocity;
        public float speed = 3.5f;

        public void SetDestination(Vector3 target)
        {
            destination = target;
        }
    }
}
