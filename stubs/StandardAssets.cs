// Stand-in for the Standard Assets parts the scripts use (not the assets themselves): the
// first-person controller and the depth-of-field effect hold no logic here. See README.md.
namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : UnityEngine.MonoBehaviour { }
}

namespace UnityStandardAssets.ImageEffects
{
    public class DepthOfField : UnityEngine.MonoBehaviour
    {
        public float aperture = 0.5f;
        public float focalLength = 10;
    }
}
