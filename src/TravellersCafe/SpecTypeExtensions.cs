/*
 * Gives SpecType extension methods so cafe code can call them on a value. Each forwards its
 * arguments unchanged to the same-named method of SpecTypeExt and returns that method's result, so
 * all the behaviour lives in SpecTypeExt.
 */
using Miraren.Loot;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe
{
    /// <summary>
    /// The cafe code asks a spec type about itself (specType.IsResource()); SpecTypeExt answers.
    /// </summary>
    public static partial class SpecTypeExtensions
    {
        public static bool IsResource(this SpecType specType) => SpecTypeExt.IsResource(specType);

        public static bool IsEventToken(this SpecType specType) => SpecTypeExt.IsEventToken(specType);

        public static bool IsEventConsumable(this SpecType specType) => SpecTypeExt.IsEventConsumable(specType);

        public static bool IsPerk(this SpecType specType) => SpecTypeExt.IsPerk(specType);

        public static bool IsShard(this SpecType specType) => SpecTypeExt.IsShard(specType);

        public static bool IsSupportFlyupLootGain(this SpecType specType) => SpecTypeExt.IsSupportFlyupLootGain(specType);

        /// <summary>
        /// The only one that needs the game object, which it passes through with the spec type.
        /// </summary>
        public static long GetPlayerOwnCount(this SpecType specType, CoreGame game) => SpecTypeExt.GetPlayerOwnCount(specType, game);

        /// <summary>
        /// The remaining methods map the spec type to its item data, sprite asset, localized name
        /// and description, icon string and collect audio name, again with no logic of their own.
        /// </summary>
        public static ItemData ToItemData(this SpecType specType) => SpecTypeExt.ToItemData(specType);

        public static SkyAssetSprite GetSpriteAsset(this SpecType specType) => SpecTypeExt.GetSpriteAsset(specType);

        public static StringParamLoc ToNameString(this SpecType specType) => SpecTypeExt.ToNameString(specType);

        public static StringParamLoc ToDescription(this SpecType specType) => SpecTypeExt.ToDescription(specType);

        public static string ToIconString(this SpecType specType) => SpecTypeExt.ToIconString(specType);

        public static string GetCollectAudioName(this SpecType specType) => SpecTypeExt.GetCollectAudioName(specType);
    }
}
