// Stand-in for the game engine's navigation (not the engine itself): no mesh and no paths, the
// agent walks straight toward its destination. See README.md.
namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        public Vector3 destination;
        [System.NonSerialized]
        bool _hasDestination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            _hasDestination = true;
            return true;
        }

        public void Stop() => isStopped = true;
        public void Resume() => isStopped = false;

        void Update()
        {
            if (_hasDestination && !isStopped)
            {
                transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
            }
        }
    }
}
