using UnityEngine;

namespace Miraren
{
    /// <summary>
    /// Measures the frame rate the game runs at (frames and seconds counted since the banner
    /// sampling began) and tells whether the player is touching the screen.
    /// </summary>
    public class SkyFPSSubManager : MetaSubManager
    {
        float bannerTotalSec;
        int bannerFramesCount;

        /// <summary>
        /// True while at least one finger is on the screen.
        /// </summary>
        public static bool IsTouching()
        {
            return Input.touchCount > 0;
        }

        public float GetBannerTotalSec()
        {
            return bannerTotalSec;
        }

        public float GetBannerFramesCount()
        {
            return bannerFramesCount;
        }

        protected override void OnInit()
        {
            SkyDebug.Log("[SkyFPSSubManager].OnInit");
        }

        protected override void OnUpdate()
        {
            bannerTotalSec += Time.unscaledDeltaTime;
            bannerFramesCount++;
        }
    }
}
