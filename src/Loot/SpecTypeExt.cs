/*
 * Maps each SpecType to what the loot and UI code need for it: category tests, the player's owned
 * count, item data, inline icon text, localized name and description, sprite, and collect sound.
 * IsResource, IsEventToken and IsPerk decide where GetPlayerOwnCount reads a count from.
 * IsResource and IsEventToken also steer ToDescription and IsSupportFlyupLootGain. Several
 * category tests compare enum values against marker members, so they depend on the order in which
 * SpecType is declared. Lookups fall back to null, an empty string, false or zero for any SpecType
 * they do not list.
 */
using I2.Loc;
using Miraren.TravellersCafe;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.Core;
using static Miraren.Util.TextUtil;

namespace Miraren.Loot
{
    public static class SpecTypeExt
    {
        /// <summary>
        /// These sprites share one asset path and differ only by name; the fields are public and
        /// not readonly, so reassigning one changes what GetSpriteAsset returns for its SpecType.
        /// </summary>
        public static SkyAssetSprite AcornSprite = new SkyAssetSprite("ui/shared/textures.hd", "Icon_Acorn");
        public static SkyAssetSprite GemSprite = new SkyAssetSprite("ui/shared/textures.hd", "Icon_Gem");
        public static SkyAssetSprite FlourSprite = new SkyAssetSprite("ui/shared/textures.hd", "Icon_Flour");
        public static SkyAssetSprite SpadeSprite = new SkyAssetSprite("ui/shared/textures.hd", "Icon_Spade");
        public static SkyAssetSprite NailSprite = new SkyAssetSprite("ui/shared/textures.hd", "Icon_Nail");
        public static SkyAssetSprite StarSprite = new SkyAssetSprite("ui/shared/textures.hd", "Icon_Star");

        public static SkyAssetSprite BreadSprite = new SkyAssetSprite("ui/shared/textures.hd", "Icon_Bread");
        public static SkyAssetSprite SkinSprite = new SkyAssetSprite("ui/shared/textures.hd", "Icon_Skin");
        public static SkyAssetSprite ShardSprite = new SkyAssetSprite("ui/shared/textures.hd", "Icon_Shard");
        public static SkyAssetSprite SkipAdsSprite = new SkyAssetSprite("ui/shared/textures.hd", "Icon_SkipAds");
        public static SkyAssetSprite SkipAdsTicketSprite = new SkyAssetSprite("ui/shared/textures.hd", "Icon_SkipAdsTicket");
        public static SkyAssetSprite WatchAdSprite = new SkyAssetSprite("ui/shared/textures.hd", "Icon_Ads");
        public static SkyAssetSprite AcornTixASprite = new SkyAssetSprite("ui/shared/textures.hd", "Icon_AcornTicketA");
        public static SkyAssetSprite AcornTixBSprite = new SkyAssetSprite("ui/shared/textures.hd", "Icon_AcornTicketB");
        public static SkyAssetSprite AcornTixCSprite = new SkyAssetSprite("ui/shared/textures.hd", "Icon_AcornTicketC");
        public static SkyAssetSprite PlankSprite = new SkyAssetSprite("ui/shared/textures.hd", "Icon_Plank");
        public static SkyAssetSprite BrickSprite = new SkyAssetSprite("ui/shared/textures.hd", "Icon_Brick");

        /// <summary>
        /// Battle pass points use their own asset path rather than the shared UI path.
        /// </summary>
        public static SkyAssetSprite BattlePassPointSprite = new SkyAssetSprite("shared/battlepass/textures.hd", "Icon_BattlePassPoint");

        /// <summary>
        /// Each event's token sprite lives under that event's own path, and the Harvest token and
        /// the SuperFork consumable share one path; a new event needs a field here and a case in
        /// GetSpriteAsset.
        /// </summary>
        public static SkyAssetSprite LiveEventTokenPride = new SkyAssetSprite("liveevent/staticstore/pride/textures.hd", "Icon_LiveEventToken_Pride");
        public static SkyAssetSprite LiveEventTokenPlanes = new SkyAssetSprite("liveevent/gacha/planes/textures.hd", "Icon_LiveEventToken_Plane");
        public static SkyAssetSprite LiveEventTokenLantern = new SkyAssetSprite("liveevent/gacha/lantern/textures.hd", "Icon_LiveEventToken_Lantern");
        public static SkyAssetSprite LiveEventTokenHarvest = new SkyAssetSprite("liveevent/staticstore/harvestspice/textures.hd", "Icon_LiveEventToken_Harvest");
        public static SkyAssetSprite LiveEventConsumableSuperForkHarvest = new SkyAssetSprite("liveevent/staticstore/harvestspice/textures.hd", "Icon_SuperFork");
        public static SkyAssetSprite LiveEventTokenSpooky = new SkyAssetSprite("liveevent/staticstore/spooky/textures.hd", "Icon_LiveEventToken_Spooky");
        public static SkyAssetSprite LiveEventTokenWinter = new SkyAssetSprite("liveevent/staticstore/winter/textures.hd", "Icon_LiveEventToken_Winter");
        public static SkyAssetSprite LiveEventTokenValentine = new SkyAssetSprite("liveevent/staticstore/valentine/textures.hd", "Icon_LiveEventToken_Valentine");
        public static SkyAssetSprite LiveEventTokenEaster = new SkyAssetSprite("liveevent/staticstore/easter/textures.hd", "Icon_LiveEventToken_Easter");
        public static SkyAssetSprite LiveEventTokenEarth = new SkyAssetSprite("liveevent/staticstore/earth/textures.hd", "Icon_LiveEventToken_Earth");
        public static SkyAssetSprite LiveEventTokenSummer = new SkyAssetSprite("liveevent/staticstore/summer/textures.hd", "Icon_LiveEventToken_Summer");

        /// <summary>
        /// The eighteen listed types are resources; STAR and BREAD are not, which is why
        /// IsSupportFlyupLootGain names them separately. Membership here routes GetPlayerOwnCount
        /// to GetResourceCount and makes ToDescription build a "Resources/&lt;NAME&gt;_Desc" key,
        /// so a new resource needs that key.
        /// </summary>
        public static bool IsResource(SpecType specType)
        {
            switch (specType)
            {
                case SpecType.ACORN:
                case SpecType.GEMS:
                case SpecType.LIKE:
                case SpecType.SPADE:
                case SpecType.SKIP_AD_TICKET:
                case SpecType.NAIL:
                case SpecType.PLANK:
                case SpecType.BRICK:
                case SpecType.ACORN_TIX_A:
                case SpecType.ACORN_TIX_B:
                case SpecType.ACORN_TIX_C:
                case SpecType.FLOUR:
                case SpecType.SUGAR:
                case SpecType.BUTTER:
                case SpecType.MILK:
                case SpecType.CHOCOLATE:
                case SpecType.STRAWBERRY:
                case SpecType.BATTLE_PASS_POINTS:
                    {
                        return true;
                    }
            }
            return false;
        }

        /// <summary>
        /// Both bounds are exclusive, so the two marker members are not tokens themselves; a new
        /// token must be declared strictly between them or every token check here will reject it.
        /// </summary>
        public static bool IsEventToken(SpecType specType)
        {
            return SpecType.LIVE_EVENT_TOKEN_START < specType
                && specType < SpecType.LIVE_EVENT_TOKEN_END;
        }

        /// <summary>
        /// STAR is accepted outside the range; otherwise the range from COIN_MULTI to PERK_END is
        /// inclusive at both ends, so PERK_END itself counts as a perk.
        /// </summary>
        public static bool IsPerk(SpecType specType)
        {
            if (specType == SpecType.STAR)
            {
                return true;
            }

            return SpecType.COIN_MULTI <= specType
                && specType <= SpecType.PERK_END;
        }

        /// <summary>
        /// Only these three types count as shards.
        /// </summary>
        public static bool IsShard(SpecType specType)
        {
            switch (specType)
            {
                case SpecType.SKIN_RANDOM:
                case SpecType.BACKGROUND_RANDOM:
                case SpecType.SHARD:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        /// <summary>
        /// The bounds are inclusive, unlike IsEventToken, so both marker members pass;
        /// GetPlayerOwnCount does not test this category.
        /// </summary>
        public static bool IsEventConsumable(SpecType specType)
        {
            return SpecType.LIVE_EVENT_CONSUMABLE_DROP_START <= specType
                && specType <= SpecType.LIVE_EVENT_CONSUMABLE_DROP_END;
        }

        /// <summary>
        /// The tests run in order and the first match wins: resources, then event tokens, then
        /// perks. For example, ACORN is read through GetResourceCount. A type that passes none of
        /// the three logs a warning and yields 0, so callers cannot tell it apart from an owned
        /// count of zero.
        /// </summary>
        public static long GetPlayerOwnCount(SpecType specType, CoreGame game)
        {
            if (IsResource(specType))
            {
                return game.GetResourceCount(specType);
            }
            if (IsEventToken(specType))
            {
                return game.liveEventManager.GetTokenCount(specType);
            }
            if (IsPerk(specType))
            {
                // Perk values are not integers here; they are converted with RoundToLong before
                // they are returned.
                return game.CountPerkValue(specType).RoundToLong();
            }
            SkyDebug.LogWarning($"[SpecTypeExt].GetPlayerOwnCount: spec type not supported [{specType}]");
            return 0L;
        }

        /// <summary>
        /// Only thirteen types have item data, each looked up by a fixed id; all others return
        /// null, including resources such as PLANK, BRICK and the acorn tickets, so callers must
        /// check for null.
        /// </summary>
        public static ItemData ToItemData(SpecType specType)
        {
            switch (specType)
            {
                case SpecType.ACORN: return ItemData.GetItemById("AcornItemData");
                case SpecType.SKIP_AD_TICKET: return ItemData.GetItemById("SkipTixItemData");
                case SpecType.GEMS: return ItemData.GetItemById("GemsItemData");
                case SpecType.LIKE: return ItemData.GetItemById("LikeItemData");
                case SpecType.SPADE: return ItemData.GetItemById("SpadeItemData");
                case SpecType.NAIL: return ItemData.GetItemById("NailItemData");
                case SpecType.FLOUR: return ItemData.GetItemById("FlourItemData");
                case SpecType.MILK: return ItemData.GetItemById("MilkItemData");
                case SpecType.BUTTER: return ItemData.GetItemById("ButterItemData");
                case SpecType.SUGAR: return ItemData.GetItemById("SugarItemData");
                case SpecType.CHOCOLATE: return ItemData.GetItemById("ChocolateItemData");
                case SpecType.STRAWBERRY: return ItemData.GetItemById("StrawberryItemData");
                case SpecType.LIVE_EVENT_TOKEN_PRIDE: return ItemData.GetItemById("EventTokenPrideItemData");
            }
            return null;
        }

        /// <summary>
        /// Only four types have inline text sprites; every other type, including GEMS, gets an
        /// empty string, which callers can append without a null check.
        /// </summary>
        public static string ToIconString(SpecType specType)
        {
            var template = CoreGameSettings.GetSettings();
            switch (specType)
            {
                case SpecType.ACORN:
                    {
                        return TextSprites.Acorn;
                    }
                case SpecType.FLOUR:
                    {
                        return TextSprites.Flour;
                    }
                case SpecType.STAR:
                    {
                        return TextSprites.Star;
                    }
                case SpecType.SPADE:
                    {
                        return TextSprites.Spade;
                    }
            }
            return string.Empty;
        }

        /// <summary>
        /// Unlisted types return an empty string through implicit conversion. That includes the
        /// resources LIKE, SUGAR, BUTTER, MILK, CHOCOLATE, STRAWBERRY and BATTLE_PASS_POINTS. The
        /// SuperFork consumable takes its name from the HarvestSpice table rather than from
        /// Resources.
        /// </summary>
        public static StringParamLoc ToNameString(SpecType specType)
        {
            switch (specType)
            {
                case SpecType.ACORN:
                    {
                        return ScriptLocalization.Resources.Acorns;
                    }
                case SpecType.STAR:
                    {
                        return ScriptLocalization.Resources.Stars;
                    }
                case SpecType.GEMS:
                    {
                        return ScriptLocalization.Resources.Gems;
                    }
                case SpecType.SPADE:
                    {
                        return ScriptLocalization.Resources.Spade;
                    }
                case SpecType.NAIL:
                    {
                        return ScriptLocalization.Resources.Nail;
                    }
                case SpecType.FLOUR:
                    {
                        return ScriptLocalization.Resources.Flour;
                    }
                case SpecType.SKIP_AD_TICKET:
                    {
                        return ScriptLocalization.Resources.SkipAdTickets;
                    }
                case SpecType.ACORN_TIX_A:
                    {
                        return ScriptLocalization.Resources.AcornTixA;
                    }
                case SpecType.ACORN_TIX_B:
                    {
                        return ScriptLocalization.Resources.AcornTixB;
                    }
                case SpecType.ACORN_TIX_C:
                    {
                        return ScriptLocalization.Resources.AcornTixC;
                    }
                case SpecType.PLANK:
                    {
                        return ScriptLocalization.Resources.Plank;
                    }
                case SpecType.BRICK:
                    {
                        return ScriptLocalization.Resources.Brick;
                    }
                case SpecType.LIVE_EVENT_TOKEN_PRIDE:
                    {
                        return ScriptLocalization.Resources.EventTokenPride;
                    }
                case SpecType.LIVE_EVENT_TOKEN_PLANES:
                    {
                        return ScriptLocalization.Resources.EventTokenPlanes;
                    }
                case SpecType.LIVE_EVENT_TOKEN_LANTERN:
                    {
                        return ScriptLocalization.Resources.EventTokenLantern;
                    }
                case SpecType.LIVE_EVENT_TOKEN_HARVEST:
                    {
                        return ScriptLocalization.Resources.EventTokenHarvest;
                    }
                case SpecType.LIVE_EVENT_CONSUMABLE_SUPERFORK_HARVEST:
                    {
                        return ScriptLocalization.LiveEvent_HarvestSpice.SuperFork;
                    }
                case SpecType.LIVE_EVENT_TOKEN_SPOOKY:
                    {
                        return ScriptLocalization.Resources.EventTokenSpooky;
                    }
                case SpecType.LIVE_EVENT_TOKEN_WINTER:
                    {
                        return ScriptLocalization.Resources.EventTokenWinter;
                    }
                case SpecType.LIVE_EVENT_TOKEN_VALENTINE:
                    {
                        return ScriptLocalization.Resources.EventTokenValentine;
                    }
                case SpecType.LIVE_EVENT_TOKEN_EASTER:
                    {
                        return ScriptLocalization.Resources.EventTokenEaster;
                    }
                case SpecType.LIVE_EVENT_TOKEN_EARTH:
                    {
                        return ScriptLocalization.Resources.EventTokenEarth;
                    }
                case SpecType.LIVE_EVENT_TOKEN_SUMMER:
                    {
                        return ScriptLocalization.Resources.EventTokenSummer;
                    }
            }
            return string.Empty;
        }
        /// <summary>
        /// The explicit cases are checked before the category tests, so PLANK and BRICK both use
        /// the PLANK description key and never reach the generic resource key.
        /// </summary>
        public static StringParamLoc ToDescription(SpecType specType)
        {
            switch (specType)
            {
                case SpecType.PLANK:
                case SpecType.BRICK:
                    {
                        return new StringParamLoc($"Resources/PLANK_Desc");
                    }
                case SpecType.LIVE_EVENT_CONSUMABLE_SUPERFORK_HARVEST:
                    {
                        return ScriptLocalization.LiveEvent_HarvestSpice.SuperForkDesc;
                    }
            }
            if (IsResource(specType))
            {
                // The key is built from the enum name, so NAIL gives "Resources/NAIL_Desc";
                // renaming an enum member changes the key it looks up.
                return new StringParamLoc($"Resources/{specType}_Desc");
            }
            // All event tokens share one generic description; any type that is neither a resource
            // nor a token, such as STAR, gets an empty string.
            if (IsEventToken(specType))
            {
                return ScriptLocalization.Resources.EventTokenGenericDesc;
            }
            return string.Empty;
        }

        /// <summary>
        /// The two skip-advertisement types share one sprite. Types without a case, such as LIKE,
        /// SUGAR or MILK, return null, so callers must handle a missing sprite.
        /// </summary>
        public static SkyAssetSprite GetSpriteAsset(SpecType specType)
        {
            switch (specType)
            {
                case SpecType.ACORN: return AcornSprite;
                case SpecType.GEMS: return GemSprite;
                case SpecType.STAR: return StarSprite;
                case SpecType.SPADE: return SpadeSprite;
                case SpecType.NAIL: return NailSprite;
                case SpecType.FLOUR: return FlourSprite;
                case SpecType.SKIP_AD_TICKET: return SkipAdsTicketSprite;
                case SpecType.SKIP_BTN_ADVERTISEMENT:
                case SpecType.SKIP_BTN_ADVERTISEMENT_GENERIC:
                    {
                        return SkipAdsSprite;
                    }
                case SpecType.WATCH_PREMIUM_ADVERTISEMENT: return WatchAdSprite;
                case SpecType.BREAD: return BreadSprite;
                case SpecType.SKIN_RANDOM: return SkinSprite;
                case SpecType.SHARD: return ShardSprite;
                case SpecType.ACORN_TIX_A: return AcornTixASprite;
                case SpecType.ACORN_TIX_B: return AcornTixBSprite;
                case SpecType.ACORN_TIX_C: return AcornTixCSprite;
                case SpecType.PLANK: return PlankSprite;
                case SpecType.BRICK: return BrickSprite;
                case SpecType.BATTLE_PASS_POINTS: return BattlePassPointSprite;
                case SpecType.LIVE_EVENT_TOKEN_PRIDE: return LiveEventTokenPride;
                case SpecType.LIVE_EVENT_TOKEN_PLANES: return LiveEventTokenPlanes;
                case SpecType.LIVE_EVENT_TOKEN_LANTERN: return LiveEventTokenLantern;
                case SpecType.LIVE_EVENT_TOKEN_HARVEST: return LiveEventTokenHarvest;
                case SpecType.LIVE_EVENT_CONSUMABLE_SUPERFORK_HARVEST: return LiveEventConsumableSuperForkHarvest;
                case SpecType.LIVE_EVENT_TOKEN_SPOOKY: return LiveEventTokenSpooky;
                case SpecType.LIVE_EVENT_TOKEN_WINTER: return LiveEventTokenWinter;
                case SpecType.LIVE_EVENT_TOKEN_VALENTINE: return LiveEventTokenValentine;
                case SpecType.LIVE_EVENT_TOKEN_EASTER: return LiveEventTokenEaster;
                case SpecType.LIVE_EVENT_TOKEN_EARTH: return LiveEventTokenEarth;
                case SpecType.LIVE_EVENT_TOKEN_SUMMER: return LiveEventTokenSummer;
            }
            return null;
        }

        /// <summary>
        /// STAR and BREAD are named explicitly because neither is a resource or token. Any type
        /// passing IsResource or IsEventToken also qualifies. Perks other than STAR, shards and
        /// consumables outside those two categories return false.
        /// </summary>
        public static bool IsSupportFlyupLootGain(SpecType specType)
        {
            if (specType == SpecType.STAR || specType == SpecType.BREAD)
            {
                return true;
            }

            if (IsResource(specType) || IsEventToken(specType))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The Pride token shares the gems sound, while the other event tokens and the SuperFork
        /// consumable share the paper sound. Unlisted types such as PLANK, BRICK and STAR return
        /// null rather than an empty string.
        /// </summary>
        public static string GetCollectAudioName(SpecType specType)
        {
            switch (specType)
            {
                case SpecType.ACORN:
                    {
                        return "SFX_CollectAcorns";
                    }
                case SpecType.GEMS:
                case SpecType.LIVE_EVENT_TOKEN_PRIDE:
                    {
                        return "SFX_CollectGems";
                    }
                case SpecType.SPADE:
                case SpecType.BREAD:
                case SpecType.NAIL:
                case SpecType.FLOUR:
                    {
                        return "SFX_CollectFlour";
                    }
                case SpecType.LIVE_EVENT_TOKEN_PLANES:
                case SpecType.LIVE_EVENT_TOKEN_LANTERN:
                case SpecType.LIVE_EVENT_TOKEN_HARVEST:
                case SpecType.LIVE_EVENT_TOKEN_SPOOKY:
                case SpecType.LIVE_EVENT_TOKEN_WINTER:
                case SpecType.LIVE_EVENT_TOKEN_VALENTINE:
                case SpecType.LIVE_EVENT_TOKEN_EASTER:
                case SpecType.LIVE_EVENT_TOKEN_EARTH:
                case SpecType.LIVE_EVENT_TOKEN_SUMMER:
                case SpecType.LIVE_EVENT_CONSUMABLE_SUPERFORK_HARVEST:
                    {
                        return "SFX_PaperCollect";
                    }
            }
            return null;
        }
    }
}
