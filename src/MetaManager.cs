using HotfixLoader;
using UnityEngine;

namespace Miraren
{
    /// <summary>
    /// The scene's root component: on start it loads the logic layer, then hands itself to MetaManagerExt.
    /// </summary>
    public class MetaManager : MonoBehaviour
    {
        public static MetaManager instance { get; private set; }

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            LogicProjectLoader.Load();
            MetaManagerExt.OnHotfixLoaderInitialized(this);
        }

        void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }
    }
}
