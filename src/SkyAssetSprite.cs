using System;

namespace Miraren
{
    /// <summary>
    /// Names a sprite by its load type, bundle path, atlas and sprite name.
    /// </summary>
    public partial class SkyAssetSprite
    {
        /// <summary>
        /// The sprite-only spelling of the load types; each stands for the Miraren.AssetLoadType of the same name.
        /// </summary>
        public enum AssetLoadType
        {
            LiveEvent,
            Addressables,
            TEXTURE2D,
            ResourceLoad,
            SpriteSheetWithKey,
            Addressable,
            AddressableAssets,
            AssetBundle,
            BUNDLE_SPRITE,
            Bundle,
            Direct,
            GameAsset,
            ResourceOnly,
            Resource_Merge,
            Resources,
            STATIC_STORE,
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
        /// A sprite that is no atlas part.
        /// </summary>
        public SkyAssetSprite(Miraren.AssetLoadType loadType, string bundleName, string spriteName) : this(loadType, bundleName, null, spriteName)
        {
        }

        /// <summary>
        /// A sprite in an asset bundle.
        /// </summary>
        public SkyAssetSprite(string bundleName, string spriteName) : this(Miraren.AssetLoadType.AssetBundle, bundleName, null, spriteName)
        {
        }

        /// <summary>
        /// names: bundle, atlas and sprite, or bundle and sprite for a sprite that is no atlas part.
        /// </summary>
        public SkyAssetSprite(Miraren.AssetLoadType loadType, string[] names) : this(loadType, names[0], names.Length > 2 ? names[1] : null, names[names.Length - 1])
        {
        }

        public SkyAssetSprite(AssetLoadType loadType, params string[] names) : this(Enum.Parse<Miraren.AssetLoadType>(loadType.ToString()), names)
        {
        }
    }
}
