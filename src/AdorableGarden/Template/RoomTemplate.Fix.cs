namespace Miraren.AdorableGarden.Template
{
    public partial class RoomTemplate
    {
        /// <summary>
        /// The room's scene prefab; the room sub view instantiates its RoomView from it.
        /// </summary>
        public SkyAssetPrefab roomPrefab;
    }
}
