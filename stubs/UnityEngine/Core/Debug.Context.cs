// Stand-in for the Unity engine (UnityEngine): console errors naming the object they concern.
namespace UnityEngine
{
    public static partial class Debug
    {
        public static void LogError(object message, Object context)
        {
            LogError(context == null ? message : message + " (" + context.name + ")");
        }
    }
}
