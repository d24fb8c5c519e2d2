using System;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.UI
{
    /// <summary>
    /// Sits on the overlay layer; when an overlay opens it may set a tap catcher over the dimmed background.
    /// </summary>
    public class OverlayTapToClose : MonoBehaviour
    {
        public OverlayTapCatcher tapCatcher;

        public void OnOverlayOpened(UIOverlay overlay) => OverlayTapToCloseExt.OnOverlayOpened(this, overlay);
    }

    /// <summary>
    /// An invisible button over the dimmed background: a tap runs onClicked.
    /// </summary>
    public class OverlayTapCatcher : MonoBehaviour
    {
        public float lockedUntilTime;
        public Action onClicked;

        void Awake()
        {
            gameObject.AddComponent<Button>().onClick.AddListener(() => onClicked?.Invoke());
        }
    }
}
