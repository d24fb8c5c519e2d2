using UnityEngine;

namespace Miraren.Util
{
    public static class DataPath
    {
        /// <summary>
        /// The read-only data shipped inside the app.
        /// </summary>
        public static string streamingDataPath { get { return Application.streamingAssetsPath; } }
    }
}
