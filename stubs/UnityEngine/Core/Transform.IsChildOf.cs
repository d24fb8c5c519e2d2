// Stand-in for the Unity engine (UnityEngine): Transform.IsChildOf, true for the parent itself and anything under it.
namespace UnityEngine
{
    public partial class Transform
    {
        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.parent)
            {
                if (t == parent)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
