using Miraren;
using Miraren.Loot;
using Miraren.TravellersCafe;
using Miraren.TravellersCafe.Template;

/// <summary>
/// What the code outside a namespace asks a spec type (SpecTypeExtension.ToItemData(specType)); SpecTypeExt answers.
/// </summary>
public static partial class SpecTypeExtension
{
    public static ItemData ToItemData(SpecType specType) => SpecTypeExt.ToItemData(specType);

    public static SkyAssetSprite GetSpriteAsset(SpecType specType) => SpecTypeExt.GetSpriteAsset(specType);

    public static StringParamLoc ToDescription(SpecType specType) => SpecTypeExt.ToDescription(specType);
}
