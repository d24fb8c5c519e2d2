namespace Miraren
{
    public partial class ABTestData
    {
        /// <summary>
        /// The overlays the test group sees when a rare skin is unlocked and when a decor set is shown.
        /// </summary>
        public SkyAssetPrefab skinUnlockCeremonyPrefab;
        public SkyAssetPrefab decorSetOverlayPrefab;
    }
}
