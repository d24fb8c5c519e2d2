// TEMPORARY: declarations owned by the unity-ui/unity-rest stand-ins; the lead deletes this file when merging
namespace UnityEngine
{
    public partial class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}

namespace UnityEngine.UI
{
    public partial class Image : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }
}
