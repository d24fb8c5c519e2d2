namespace Miraren
{
    /// <summary>
    /// Names a sprite by its load type, bundle path, atlas and sprite name.
    /// </summary>
    public class SkyAssetSprite
    {
        public AssetLoadType loadType;
        public string bundleName;
        public string atlasName;
        public string spriteName;

        public SkyAssetSprite(AssetLoadType loadType, string bundleName, string atlasName, string spriteName)
        {
            this.loadType = loadType;
            this.bundleName = bundleName;
            this.atlasName = atlasName;
            this.spriteName = spriteName;
        }

        /// <summary>
        /// A sprite that is its own texture: the atlas is named after the sprite.
        /// </summary>
        public SkyAssetSprite(AssetLoadType loadType, string bundleName, string spriteName) : this(loadType, bundleName, spriteName, spriteName)
        {
        }

        public SkyAssetSprite(AssetLoadType loadType, string[] names) : this(loadType, names[0], names[1], names[2])
        {
        }
    }
}
