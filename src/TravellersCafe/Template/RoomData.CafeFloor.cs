namespace Miraren.TravellersCafe.Template
{
    public partial class RoomData
    {
        /// <summary>
        /// The placement the room is laid out from, its background, and its view in the decor set overlay.
        /// </summary>
        public string originPlacementId;
        public SkyAssetPrefab roomBgPrefab;
        public SkyAssetPrefab decorSetViewPrefab;
    }
}
