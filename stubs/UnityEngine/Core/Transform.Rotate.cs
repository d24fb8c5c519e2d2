// Stand-in for the Unity engine (UnityEngine): Transform.Rotate by a vector of Euler angles.
namespace UnityEngine
{
    public partial class Transform
    {
        public void Rotate(Vector3 eulers)
        {
            Rotate(eulers.x, eulers.y, eulers.z);
        }
    }
}
