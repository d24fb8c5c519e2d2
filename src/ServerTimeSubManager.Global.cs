using System;

/// <summary>
/// The cafe code's name for the server clock (it reaches it from the global namespace); the same clock as
/// Miraren.ServerTimeSubManager.
/// </summary>
public static class ServerTimeSubManager
{
    public static DateTimeOffset serverTimeUtc
    {
        get { return Miraren.ServerTimeSubManager.serverTimeUtc; }
    }

    /// <summary>
    /// The same instant as serverTimeUtc.
    /// </summary>
    public static DateTimeOffset serverTimeNow
    {
        get { return Miraren.ServerTimeSubManager.serverTimeUtc; }
    }
}
