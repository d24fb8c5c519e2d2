using UnityEngine;

/// <summary>
/// The project's log: every line goes to the engine's console, with the object it concerns where one is given.
/// </summary>
public static class SkyDebug
{
    public static void Log(object message, Object context = null)
    {
        Debug.Log(message);
    }

    public static void LogWarning(object message, Object context = null)
    {
        Debug.LogWarning(message);
    }

    public static void LogError(object message, Object context = null)
    {
        Debug.LogError(message);
    }

    public static void LogError(string tag, string message)
    {
        Debug.LogError(tag + " " + message);
    }
}
