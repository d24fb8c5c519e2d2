namespace Miraren
{
    /// <summary>
    /// Names a sprite by its load type, bundle path, atlas and sprite name.
    /// </summary>
    public class SkyAssetSprite
    {
        /// <summary>
        /// The cafe names the load types through SkyAssetSprite: SkyAssetSprite.AssetLoadType.X is Miraren.AssetLoadType.X.
        /// </summary>
        public static class AssetLoadType
        {
            public const Miraren.AssetLoadType SpriteSheetWithKey = Miraren.AssetLoadType.SpriteSheetWithKey;
        }

        public Miraren.AssetLoadType loadType;
        public string bundleName;
        public string atlasName;
        public string spriteName;

        public SkyAssetSprite(Miraren.AssetLoadType loadType, string bundleName, string atlasName, string spriteName)
        {
            this.loadType = loadType;
            this.bundleName = bundleName;
            this.atlasName = atlasName;
            this.spriteName = spriteName;
        }

        /// <summary>
        /// names: the bundle path, then the atlas and the sprite, or only the sprite's key (a sprite sheet read by key).
        /// </summary>
        public SkyAssetSprite(Miraren.AssetLoadType loadType, string[] names) : this(loadType, names[0], names.Length > 2 ? names[1] : null, names[names.Length - 1])
        {
        }
    }
}
