using System;

namespace Miraren.Util
{
    public static class CommonUtil
    {
        /// <summary>
        /// Logs a caught exception as an error under the caller's tag, with its stack trace.
        /// </summary>
        public static void TraceLogError(string tag, Exception e)
        {
            SkyDebug.LogError($"{tag} {e.GetType().Name}: {e.Message}\n{e.StackTrace}");
        }

        /// <summary>
        /// A callback for a choice that needs no reaction (a dialog's cancel button).
        /// </summary>
        public static void EmptyCallback()
        {
        }
    }
}
