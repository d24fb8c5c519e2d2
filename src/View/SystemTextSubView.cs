using UnityEngine;

namespace Miraren.View
{
    /// <summary>
    /// Shows a short system message (an error, "not enough", "copied") over the game for a while;
    /// a critical one is an error the player must see. A duration below zero keeps it until the
    /// next message.
    /// </summary>
    public class SystemTextSubView : MonoBehaviour
    {
        public const float DEFAULT_DURATION_SEC = 2f;

        public string text { get; private set; }
        public bool isCritical { get; private set; }
        public float secLeft { get; private set; }

        public bool IsShowing()
        {
            return text != null;
        }

        public void ShowSystemText(StringParamLoc message, float durationSec = DEFAULT_DURATION_SEC)
        {
            Show(message, durationSec, false);
        }

        public void ShowSystemTextCritical(StringParamLoc message, float durationSec = DEFAULT_DURATION_SEC)
        {
            Show(message, durationSec, true);
        }

        /// <summary>
        /// A short text that rises from a screen position on the canvas and fades (a gain shown
        /// where it happened); a duration below zero takes the usual time.
        /// </summary>
        public void ShowFloatingText(StringParamLoc message, Vector2 screenPos, Canvas canvas, float durationSec = -1f)
        {
            Miraren.UI.UIUtil.AddFloatingText(message, durationSec < 0f ? DEFAULT_DURATION_SEC : durationSec, 1f, screenPos, canvas != null ? canvas.transform : transform);
        }

        public void Hide()
        {
            text = null;
            isCritical = false;
            secLeft = 0f;
        }

        void Show(StringParamLoc message, float durationSec, bool critical)
        {
            text = (string)message ?? string.Empty;
            isCritical = critical;
            secLeft = durationSec;
            SkyDebug.Log("[SystemTextSubView].ShowSystemText" + (critical ? "Critical " : " ") + text);
        }

        void Update()
        {
            if (text == null || secLeft < 0f)
            {
                return;
            }
            secLeft -= Time.deltaTime;
            if (secLeft <= 0f)
            {
                Hide();
            }
        }
    }
}
