// Stand-in for the Unity engine (UnityEngine): the system clipboard, kept in memory.
namespace UnityEngine
{
    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }
}
