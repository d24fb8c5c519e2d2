namespace Miraren.Util
{
    /// <summary>
    /// The chef's moods the cafe stories show besides those in UnitUtil.CafeUnits.cs.
    /// </summary>
    public static partial class UnitUtil
    {
        public static SkyAssetSprite STAFF_SPRITE_CHEF_FRIGHTENED = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.SpriteSheetWithKey, new string[] { "cutscenes/shared/units/textures.hd", "Cutscene_Chef_Frightened" });
    }
}
