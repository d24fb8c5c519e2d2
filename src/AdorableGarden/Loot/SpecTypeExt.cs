/*
 * Sorts SpecType values into families (resources, perks, lootbox keys, equipment, festival and
 * merge resources and currencies), mostly by comparing their integer values with paired start and
 * end enum markers. That grouping then drives the choice of a localized name, a description, the
 * player's owned amount and an icon sprite. Several families are tested in a fixed if/else order,
 * so a value that falls into more than one family takes the first branch that matches. Normal icon
 * sprites are memoized in a static dictionary created on first use; other icon variants are built
 * again on every call.
 */
using System.Linq;
using System.Collections.Generic;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.AI;
using Miraren.Numeric;
using Miraren.UI;
using Miraren.Util.Config;


namespace Miraren.AdorableGarden.Loot
{
    public static class SpecTypeExt
    {
        /// <summary>
        /// Memo of Normal icon sprites keyed by SpecType, created on the first successful lookup.
        /// Only non-null sprites are stored, so an unsupported type is resolved again, and logged
        /// again, on every call. A stored entry is returned for as long as the static field lives,
        /// without asking the event controllers again.
        /// </summary>
        private static Dictionary<SpecType, SkyAssetSprite> Sprites;

        /// <summary>
        /// The range checks are inclusive: Resource_Start and Resource_End themselves count as
        /// resources. The three named points types count even though they lie outside both ranges.
        /// </summary>
        public static bool IsResource(this SpecType specType) {
            return ((int)specType >= (int)SpecType.Resource_Start && (int)specType <= (int)SpecType.Resource_End)
            || ((int)specType >= (int)SpecType.MisellaneousResource_Start && (int)specType <= (int)SpecType.MisellaneousResource_End)
            || specType == SpecType.BattlePassPt 
            || specType == SpecType.RacePt
            || specType == SpecType.PetStar;
        }
        /// <summary>
        /// The bounds are exclusive, so Perk_Start and Perk_End are markers only and passing either
        /// returns false; the gear and shared perk checks follow the same rule.
        /// </summary>
        public static bool IsPerk(this SpecType specType) {
            return ((int)specType > (int)SpecType.Perk_Start && (int)specType < (int)SpecType.Perk_End);
        }
        public static bool IsGearPerk(SpecType specType) {
            return ((int)specType > (int)SpecType.Perk_Gear_Start && (int)specType < (int)SpecType.Perk_Gear_End);
        }
        public static bool IsSharedPerk(this SpecType specType) {
            return ((int)specType > (int)SpecType.Perk_Shared_Start && (int)specType < (int)SpecType.Perk_Shared_End);
        }
        /// <summary>
        /// Exactly these five key types count as lootbox keys; other Key_ values, such as the
        /// themed and smart chest keys, do not.
        /// </summary>
        public static bool IsLootBoxKey(this SpecType specType) {
            return specType == SpecType.Key_SmallGearLootbox || specType == SpecType.Key_MediumGearLootbox || specType == SpecType.Key_BigGearLootbox || specType == SpecType.Key_SmallOutfitLootbox || specType == SpecType.Key_BigOutfitLootbox;
        }

        public static bool IsEquipment(this SpecType specType) {
            return specType == SpecType.Equipment_Gear || specType == SpecType.Equipment_Outfit;
        }

        public static bool IsFestivalResource(this SpecType specType) {
            return (int)specType >= (int)SpecType.Festival_Resource_Start && (int)specType <= (int)SpecType.Festival_Resource_End;
        }

        public static bool IsMergeResource(this SpecType specType) {
            return (int)specType >= (int)SpecType.Merge_Resource_Start && (int)specType <= (int)SpecType.Merge_Resource_End;
        }

        public static bool IsMergeCurrency(this SpecType specType) {
            return (int)specType >= (int)SpecType.Merge_Currency_Start && (int)specType <= (int)SpecType.Merge_Currency_End;
        }

        /// <summary>
        /// Picks the key set for the active equipment mode: the two outfit keys when
        /// ConfigUtilExt.IsGear_Outfit is true, otherwise the three gear keys. A new array is
        /// returned on every call.
        /// </summary>
        public static SpecType[] GetLootBoxTypes() {
            if(ConfigUtilExt.IsGear_Outfit()) {
                return new SpecType[] { SpecType.Key_SmallOutfitLootbox, SpecType.Key_BigOutfitLootbox };
            }
            else {
                return new SpecType[] { SpecType.Key_SmallGearLootbox, SpecType.Key_MediumGearLootbox, SpecType.Key_BigGearLootbox };
            }
        }

        /// <summary>
        /// Maps each of the five lootbox keys to its template id string; any other type returns
        /// null, so callers must handle a missing template.
        /// </summary>
        public static string KeyToLootboxTemplateId(this SpecType specType) {
            switch(specType) {
                case SpecType.Key_SmallGearLootbox: return "SmallGearLootboxTemplate";
                case SpecType.Key_MediumGearLootbox: return "MediumGearLootboxTemplate";
                case SpecType.Key_BigGearLootbox: return "BigGearLootboxTemplate";
                case SpecType.Key_SmallOutfitLootbox: return "SmallOutfitLootboxTemplate";
                case SpecType.Key_BigOutfitLootbox: return "BigOutfitLootboxTemplate";
            }
            return null;
        }

        /// <summary>
        /// Outfit keys use fixed lootbox strings: small maps to LootboxSmall and big to LootboxMid.
        /// Anything else in the resource, festival or merge families builds a key from its enum
        /// name; for example, RacePt gives SpecType/RacePt. All other types yield a StringParamLoc
        /// made from a null string.
        /// </summary>
        public static StringParamLoc GetName(this SpecType specType) {
            switch(specType) {
                case SpecType.Key_SmallOutfitLootbox: return I2.Loc.ScriptLocalization.LootBox.LootboxSmall;
                case SpecType.Key_BigOutfitLootbox: return I2.Loc.ScriptLocalization.LootBox.LootboxMid;
            }
            if(IsResource(specType) || IsFestivalResource(specType) || IsMergeResource(specType) || IsMergeCurrency(specType)) {
                return new StringParamLoc($"SpecType/{specType}");
            }

            return (StringParamLoc)(string)null;
        }

        /// <summary>
        /// The lootbox check runs first, so a key that also lies in a resource range still gets the
        /// shared outfit item description. Resources use the enum name plus Desc; for example,
        /// RacePt gives SpecType/RacePtDesc. In the merge resource range only Merge_Gas has a
        /// description; every other merge resource, and any unmatched type, falls through to the
        /// empty string at the end.
        /// </summary>
        public static StringParamLoc GetDescription(this SpecType specType) {
            if(IsLootBoxKey(specType)) {
                return I2.Loc.ScriptLocalization.LootBox.OutfitItemDesc;
            }
            else if(IsResource(specType)) {
                return new StringParamLoc($"SpecType/{specType}Desc");
            }
            else if(IsFestivalResource(specType)) {
                return I2.Loc.ScriptLocalization.Festival.CurrencyDesc;
            }
            else if(IsMergeResource(specType)) {
                if(specType == SpecType.Merge_Gas) {
                    return I2.Loc.ScriptLocalization.Merge.MergeEnergyDesc;
                }
            }
            else if(IsMergeCurrency(specType)) {
                return I2.Loc.ScriptLocalization.Merge.CurrencyDesc;
            }

            return string.Empty;
        }

        /// <summary>
        /// Reads how much of a spec type the player holds by routing each family to its own
        /// manager; a null manager along the way gives zero instead of throwing.
        /// </summary>
        public static IdleNum GetPlayerOwnCount(BaseGame game, SpecType specType) {
            // RacePt and PetStar are tested before IsResource, which also accepts them; moving
            // these branches after it would send both to GetResourceCount.
            if ( specType == SpecType.RacePt ) {
                if ( game.auxRaceManager != null ) {
                    // Applies the locally pending race points to the leaderboard before reading
                    // it, so the returned score includes points not yet confirmed.
                    game.auxRaceManager.ClientPredictLeaderboardScores(game.GetPlayerId(), game.liveEventManager.GetRacePtsDelta());
                    dbLeaderboardEntry<Avatar> myEntry = game.auxRaceManager.leaderboardEntries.FirstOrDefault(
                        curEntry => curEntry.pid == game.GetPlayerId());

                    // A player missing from the leaderboard reads as zero.
                    return new IdleNum(myEntry?.aiScore ?? 0d);
                }
                return IdleNum.zero;
            }
            else if ( specType == SpecType.PetStar ) {
                return game.petEventManager?.resourceManager?.Get(specType) ?? IdleNum.zero;
            }
            else if ( IsResource(specType) ) {
                return game.GetResourceCount(specType);
            }
            else if ( IsFestivalResource(specType) ) {
                return game.festivalManager?.resourceManager?.Get(specType) ?? IdleNum.zero;
            }
            else if(IsMergeResource(specType)) {
                // Only Merge_Gas is counted, taken from the merge event energy; other merge
                // resources drop out of the chain and reach the warning below.
                if(specType == SpecType.Merge_Gas) {
                    return new IdleNum(game.mergeEventManager?.GetEnergy() ?? 0);
                }
            }
            else if(IsMergeCurrency(specType)) {
                return game.mergeEventManager?.resourceManager?.Get(specType) ?? IdleNum.zero;
            }

            // Reached by types in no family and by merge resources other than Merge_Gas; the
            // caller still gets zero.
            SkyDebug.LogWarning($"[SpecTypeExt].GetPlayerOwnCount: spec type not supported [{specType}]");
            return IdleNum.zero;
        }

        /// <summary>
        /// Builds the Normal icon for a spec type, returning the memoized sprite when one exists.
        /// Perks are checked first, then resources, festival resources, merge resources and merge
        /// currencies. A resource with no case in the switch ends with null.
        /// </summary>
        public static SkyAssetSprite GetSpriteAsset(this SpecType specType) {
            if(Sprites?.TryGetValue(specType, out var sprite) ?? false) {
                return sprite;
            }
            SkyAssetSprite spriteAsset = null;
            if ( IsPerk(specType)) {
                // Perk icons are looked up by the bare enum name inside the perks atlas.
                spriteAsset = new SkyAssetSprite(AssetLoadType.HotUpdateUrl, "perks/textures.hd", specType.ToString());
            }
            else if(IsResource(specType)) {
                switch(specType) {
                    case SpecType.Coin: 
                    case SpecType.Gem: 
                    case SpecType.Parts: 
                    case SpecType.SkipAdTix: 
                    case SpecType.Key_SmallGearLootbox: 
                    case SpecType.Key_MediumGearLootbox: 
                    case SpecType.Key_BigGearLootbox: 
                    case SpecType.Key_ThemedCarLootbox: 
                    case SpecType.Key_ThemedClothesLootbox:
                    case SpecType.Key_ThemedCostumeLootbox:
                    case SpecType.MergeSelectionToken:
                        spriteAsset = new SkyAssetSprite(AssetLoadType.HotUpdateUrl, "resources/textures.hd", $"Icon_{specType}");
                        break;
                    // Outfit keys reuse gear key art: the small outfit key shows the small gear
                    // key icon, and the big outfit key shows the medium gear key icon.
                    case SpecType.Key_SmallOutfitLootbox:
                        spriteAsset = new SkyAssetSprite(AssetLoadType.HotUpdateUrl, "resources/textures.hd", $"Icon_{SpecType.Key_SmallGearLootbox}");
                        break;
                    case SpecType.Key_BigOutfitLootbox:
                        spriteAsset = new SkyAssetSprite(AssetLoadType.HotUpdateUrl, "resources/textures.hd", $"Icon_{SpecType.Key_MediumGearLootbox}");
                        break;
                    case SpecType.BattlePassPt:
                        spriteAsset = new SkyAssetSprite(AssetLoadType.HotUpdateUrl, "meta/battlepass/textures.hd", "Icon_BattlePassPt");
                        break;
                    case SpecType.LifeSkill: 
                        spriteAsset = new SkyAssetSprite(AssetLoadType.HotUpdateUrl, "resources/textures.hd", $"Icon_{specType}", $"Icon_{specType}");
                        break;
                    case SpecType.RacePt:
                        spriteAsset = new SkyAssetSprite(AssetLoadType.HotUpdateUrl, "event/race/textures.hd", $"Icon_{specType}", $"Icon_{specType}");
                        break;
                    case SpecType.PetStar:
                        spriteAsset = new SkyAssetSprite(AssetLoadType.HotUpdateUrl, "event/pet/shared/textures.hd", $"Icon_{specType}");
                        break;
                    case SpecType.Key_SmartChest_10:
                        spriteAsset = new SkyAssetSprite(AssetLoadType.HotUpdateUrl, "resources/textures.hd", "Icon_Key");
                        break;
                }
            }
            else if(IsFestivalResource(specType)) {
                // Festival currency art comes from the festival controller that owns this
                // currency; if none is found, the sprite stays null and is not memoized.
                var festivalController = FestivalController.GetFestivalControllerByCurrency(specType);
                spriteAsset = festivalController?.GetCurrencySprite(ChestIconType.Normal);
            }
            else if(IsMergeResource(specType)) {
                spriteAsset = new SkyAssetSprite(AssetLoadType.HotUpdateUrl, "event/merge/shared/textures.hd", $"Icon_{specType}", $"Icon_{specType}");
            }
            else if(IsMergeCurrency(specType)) {
                var mergeEventController = MergeEventController.GetMergeEventControllerByCurrency(specType);
                spriteAsset = mergeEventController?.GetCurrencySprite(ChestIconType.Normal);
            }

            // Null results are not stored, so the lookup is tried again on the next call.
            if(spriteAsset != null) {
                (Sprites ?? (Sprites = new Dictionary<SpecType, SkyAssetSprite>()))[specType] = spriteAsset;
            }
            else {
                SkyDebug.LogWarning($"[SpecTypeExt] GetSpriteAsset specType not supported: [{specType}]");
            }
            return spriteAsset;
        }

        /// <summary>
        /// Returns an icon variant for a chest icon type. Normal goes to the memoized
        /// GetSpriteAsset; every other variant is built afresh and never cached. Unlike
        /// GetSpriteAsset, this method tests the festival and merge families before IsResource, and
        /// perks fall to the final else, which returns their Normal icon.
        /// </summary>
        public static SkyAssetSprite GetSpriteAssetByIconType(this SpecType specType, ChestIconType iconType) {
            if(iconType == ChestIconType.Normal) {
                return GetSpriteAsset(specType);
            }

            SkyAssetSprite spriteAsset = null;
            if(IsFestivalResource(specType)) {
                var festivalController = FestivalController.GetFestivalControllerByCurrency(specType);
                spriteAsset = festivalController?.GetCurrencySprite(iconType);
            }
            else if(IsMergeResource(specType)) {
                spriteAsset = new SkyAssetSprite(AssetLoadType.HotUpdateUrl, "event/merge/shared/textures.hd", $"Icon_{specType}_{iconType}", $"Icon_{specType}_{iconType}");
            }
            else if(IsMergeCurrency(specType)) {
                var mergeEventController = MergeEventController.GetMergeEventControllerByCurrency(specType);
                spriteAsset = mergeEventController?.GetCurrencySprite(iconType);
            }
            else if(IsResource(specType)) {
                switch(specType) {
                    case SpecType.Parts: 
                    case SpecType.Key_ThemedCarLootbox: 
                    case SpecType.Key_ThemedClothesLootbox:
                    case SpecType.Key_ThemedCostumeLootbox:
                        spriteAsset = new SkyAssetSprite(AssetLoadType.HotUpdateUrl, "resources/textures.hd", $"Icon_{specType}_{iconType}");
                        break;
                    case SpecType.Coin: 
                    case SpecType.MergeSelectionToken:
                        // Coin and MergeSelectionToken use the store atlas, with names built from
                        // the enum name plus 1, and plus the icon type for the variant.
                        spriteAsset = new SkyAssetSprite(AssetLoadType.HotUpdateUrl, "meta/store/textures.hd", $"Store_{specType}1", $"Store_{specType}1_{iconType}");
                        break;
                    case SpecType.Gem:
                        spriteAsset = new SkyAssetSprite(AssetLoadType.HotUpdateUrl, "meta/store/textures.hd", $"Store_Cash1", $"Store_Cash1_{iconType}");
                        break;
                    case SpecType.SkipAdTix: 
                        spriteAsset = new SkyAssetSprite(AssetLoadType.HotUpdateUrl, "meta/store/textures.hd", $"Store_SkipAdTix1", $"Store_SkipAdTix_{iconType}");
                        break;
                    case SpecType.BattlePassPt: 
                        spriteAsset = new SkyAssetSprite(AssetLoadType.HotUpdateUrl, "meta/battlepass/textures.hd", $"Icon_BattlePassPt_{iconType}");
                        break;
                    case SpecType.LifeSkill: 
                        // LifeSkill has its own Highlight image; its other non-Normal variants
                        // reuse the plain icon.
                        if(iconType == ChestIconType.Highlight) {
                            spriteAsset = new SkyAssetSprite(AssetLoadType.HotUpdateUrl, "resources/textures.hd", $"Icon_{specType}_{iconType}");
                        }
                        else {
                            spriteAsset = new SkyAssetSprite(AssetLoadType.HotUpdateUrl, "resources/textures.hd", $"Icon_{specType}", $"Icon_{specType}");
                        }
                        break;
                    case SpecType.RacePt : 
                        spriteAsset = new SkyAssetSprite(AssetLoadType.HotUpdateUrl, "event/race/textures.hd", $"Icon_{specType}_{iconType}", $"Icon_{specType}_{iconType}");
                        break;
                    case SpecType.PetStar:
                        spriteAsset = new SkyAssetSprite(AssetLoadType.HotUpdateUrl, "event/pet/shared/textures.hd", $"Icon_{specType}_{iconType}");
                        break;
                    case SpecType.Key_SmartChest_10:
                        spriteAsset = new SkyAssetSprite(AssetLoadType.HotUpdateUrl, "resources/textures.hd", "Icon_Key");
                        break;
                    // Resources without variant art fall back to their Normal icon, which may
                    // itself be null.
                    default:
                        spriteAsset = GetSpriteAsset(specType);
                        break;
                }
            }
            else {
                spriteAsset = GetSpriteAsset(specType);
            }
            // This warning fires only for null results. A fallback to GetSpriteAsset that returned
            // null has already logged once, so such types log twice.
            if(spriteAsset == null) {
                SkyDebug.LogWarning($"[SpecTypeExt] GetSpriteAssetByIconType specType not supported: [{specType}]");
            }
            return spriteAsset;
        }
    }
}
