// Stand-in for the Unity engine (UnityEngine): screen capture. Nothing is drawn, so a capture only records the file it was asked to write.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class ScreenCapture
    {
        static readonly List<string> captured = new List<string>();

        public static IReadOnlyList<string> Captured => captured;

        public static void CaptureScreenshot(string filename)
        {
            captured.Add(filename);
        }
    }
}
