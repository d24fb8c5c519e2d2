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

        public SkyAssetSprite(AssetLoadType loadType, string[] names) : this(loadType, names[0], names[1], names[2])
        {
        }
    }
}
