namespace Miraren
{
    public partial class ClientData
    {
        /// <summary>
        /// The overlays the test group sees: when a rare skin or a recipe is unlocked, a decor set, a decor
        /// upgrade; and the portrait shown for a unit that has none of its own.
        /// </summary>
        public SkyAssetPrefab skinUnlockCeremonyPrefab;
        public SkyAssetPrefab recipeUnlockCeremonyPrefab;
        public SkyAssetPrefab decorSetOverlayPrefab;
        public SkyAssetPrefab decorUpgradeViewPrefab;
        public SkyAssetPrefab unitPortraitPrefab;

        /// <summary>
        /// The game's store link shared with a screenshot.
        /// </summary>
        public string downloadLink;
    }
}
