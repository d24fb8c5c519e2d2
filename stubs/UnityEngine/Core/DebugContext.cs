// Stand-in for the Unity engine (UnityEngine): the console log's error line with the object it is about.
namespace UnityEngine
{
    public static partial class Debug
    {
        public static void LogError(object message, Object context)
        {
            LogError(context != null ? message + " (" + context.name + ")" : message);
        }
    }
}
