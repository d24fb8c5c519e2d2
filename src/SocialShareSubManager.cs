namespace Miraren
{
    /// <summary>
    /// Shares the game with friends through the device's share sheet: a screenshot of the screen with a text.
    /// </summary>
    public class SocialShareSubManager : MetaSubManager
    {
        const string ScreenshotFileName = "share_screenshot.png";

        /// <summary>
        /// The share sheet needs no set-up.
        /// </summary>
        protected override void OnInit()
        {
            SkyDebug.Log("[SocialShareSubManager].OnInit");
        }

        public void ShareScreenshotWithText(StringParamLoc text)
        {
            string message = text?.ToString();
            SkyDebug.Log("[SocialShareSubManager].ShareScreenshotWithText " + message);
            UnityEngine.ScreenCapture.CaptureScreenshot(ScreenshotFileName);
            NativeShareSheet.Share(message, ScreenshotFileName);
        }
    }
}
