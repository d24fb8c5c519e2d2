using System.Collections.Generic;
using UnityEngine;

namespace Miraren
{
    /// <summary>
    /// Scene loading state: the loading screen is up while any key passed to LoadingStart has not ended.
    /// </summary>
    public partial class SkySceneManager : MonoBehaviour
    {
        public static SkySceneManager instance { get; private set; }

        readonly HashSet<string> loadingKeys = new HashSet<string>();

        void Awake()
        {
            instance = this;
        }

        public bool isLoading
        {
            get { return loadingKeys.Count > 0; }
        }

        public void LoadingStart(string key)
        {
            loadingKeys.Add(key);
        }

        public void LoadingEnd(string key)
        {
            loadingKeys.Remove(key);
        }

        public SkyScene curSkyScene { get; private set; }

        /// <summary>
        /// Switches to a scene; the same scene again only switches when isReload.
        /// </summary>
        public void SetSkyScene(SkyScene skyScene, bool isReload = false)
        {
            if (skyScene != curSkyScene || isReload)
            {
                curSkyScene = skyScene;
                SkySceneChanged?.Invoke(skyScene);
            }
        }

        public System.Action<SkyScene> SkySceneChanged;
    }
}
