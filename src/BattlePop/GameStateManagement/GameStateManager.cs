using UnityEngine;

namespace Miraren.BattlePop.GameStateManagement
{
    /// <summary>
    /// The scene's load state: isLoading is true from the scene root's creation until its first frame starts.
    /// </summary>
    public class GameStateManager : MonoBehaviour
    {
        public static GameStateManager instance { get; private set; }

        public bool isLoading = true;

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            isLoading = false;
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
