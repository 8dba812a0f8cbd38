// Stand-in for the game engine's navigation (not the engine itself): no mesh and no paths, the
// agent walks straight toward its destination and stops stoppingDistance short of it. See README.md.
namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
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
            float distance = Vector3.Distance(transform.position, destination);
            if (_hasDestination && !isStopped && distance > stoppingDistance)
            {
                transform.position = Vector3.MoveTowards(transform.position, destination, Mathf.Min(speed * Time.deltaTime, distance - stoppingDistance));
            }
        }
    }
}
