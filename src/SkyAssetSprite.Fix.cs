namespace Miraren
{
    public partial class SkyAssetSprite
    {
        /// <summary>
        /// A copy of other, so the copy can be changed without changing other.
        /// </summary>
        public SkyAssetSprite(SkyAssetSprite other) : this(other.loadType, other.bundleName, other.atlasName, other.spriteName)
        {
        }
    }
}
