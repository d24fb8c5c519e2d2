namespace Miraren
{
    /// <summary>
    /// Where an asset is loaded from.
    /// </summary>
    public enum AssetLoadType
    {
        AssetBundle,
        ASSETBUNDLE,
        Bundle,
        ADDRESSABLE,
        live,
        SubAsset,
        LiveEvent,
        Resource,
        Addressables,
        TEXTURE2D,
        ResourceLoad,
        Bundled,
        SpriteSheetWithKey,
        ADDRESSABLE_ASSET,
        AUTO,
        AddressableKey,
        BUNDLE,
        Festival,
        LoadAsset,
        Prefab,
        RESOURCE,
        Resources,
        ResourcesLocal,
        Sky,
        addressable,
        GAME,
        Addressable,
        PROJECT,
        CustomPath,
        CoreGameRelativeLoad,
        ASSET_BUNDLES,
        BUNDLED_RESOURCE,
        Asset,
        ADDRESSABLE_URL,
        STATIC_STORE,
        Miraren,
    }
}
