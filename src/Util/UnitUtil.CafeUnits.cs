/*
 * Keeps the template id strings for the cafe's guests, special guests, staff, fairies and
 * limited-time guests, plus sprite references for some of them. It also holds one lookup that
 * turns a limited-time guest id into a localized tip for the battle pass dialog. The sprites are
 * SkyAssetSprite objects built once, when the class is first used, and each one names a texture
 * sheet path and a key within that sheet.
 */
using Miraren;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.Util;

namespace Miraren.Util
{
    /// <summary>
    /// Holds string template ids and sprite references for guests, special guests, staff and
    /// fairies. The ids must match the unit data template ids exactly.
    /// </summary>
    public static partial class UnitUtil
    {
        /// <summary>
        /// Sprite sheet asset path plus key, loaded as a keyed sprite sheet.
        /// </summary>
        public static SkyAssetSprite SPECIAL_GUEST_SPRITE_SILVERTAIL_ANGRY = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.SpriteSheetWithKey, new string[] { "cutscenes/shared/units/textures.hd", "Cutscene_Silvertail_Angry" });

        /// <summary>
        /// Guest ids are the guest's name followed by "GuestUnitData". Because they are const, they
        /// can serve as switch case labels.
        /// </summary>
        public const string GUEST_ID_CAMPING_RABBIT = "CampingRabbitGuestUnitData";
        public const string GUEST_ID_DOWN_KITTY = "DownKittyGuestUnitData";
        public const string GUEST_ID_SOLO_RABBIT = "SoloRabbitGuestUnitData";
        public const string GUEST_ID_COLLEGE_BEAR = "CollegeBearGuestUnitData";
        public const string GUEST_ID_TIGER_GI = "TigerGiGuestUnitData";
        public const string GUEST_ID_SCOUT_BUN = "ScoutBunGuestUnitData";
        public const string GUEST_ID_TOURIST_COTTON_TAIL = "TouristCottonTailGuestUnitData";
        public const string GUEST_ID_EAGLE_SCOUT_BUN = "EagleScoutBunGuestUnitData";
        public const string GUEST_ID_GIRAFFE_DEV = "GiraffeDevGuestUnitData";
        public const string GUEST_ID_LION_01 = "Lion01GuestUnitData";
        public const string GUEST_ID_PROF_P = "ProfPGuestUnitData";
        public const string GUEST_ID_PANDA_GIRL = "PandaGirlGuestUnitData";
        public const string GUEST_ID_HEDGEHOG_ARTIST = "HedgehogArtistGuestUnitData";
        public const string GUEST_ID_SHARK = "SharkGuestUnitData";
        public const string GUEST_ID_LLAMA_FANCY = "LlamaFancyGuestUnitData";
        public const string GUEST_ID_BEAVER_01 = "Beaver01GuestUnitData";
        public const string GUEST_ID_RABBIT_01 = "Rabbit01GuestUnitData";
        public const string GUEST_ID_RABBIT_02 = "Rabbit02GuestUnitData";
        public const string GUEST_ID_ELEPHANT_01 = "Elephant01GuestUnitData";
        public const string GUEST_ID_WOLF_SHEEP = "WolfSheepGuestUnitData";
        public const string GUEST_ID_BLACK_SHEEP = "BlackSheepGuestUnitData";
        public const string GUEST_ID_UNICORN = "UnicornGuestUnitData";
        public const string GUEST_ID_ART_FROG = "ArtFrogGuestUnitData";

        /// <summary>
        /// Special guest ids end in "SpecialUnitData" instead, so one never equals a guest id built
        /// from the same name.
        /// </summary>
        public const string SPECIAL_GUEST_ID_STORK = "StorkSpecialUnitData";
        public const string SPECIAL_GUEST_ID_GREED = "GreedSpecialUnitData";
        public const string SPECIAL_GUEST_ID_WHEAT_LION = "WheatLionSpecialUnitData";
        public const string SPECIAL_GUEST_ID_STAR_ALPACA = "StarAlpacaSpecialUnitData";
        public const string SPECIAL_GUEST_ID_BUBBLE_MOUSE = "BubbleMouseSpecialUnitData";
        public const string SPECIAL_GUEST_ID_MOON_RABBIT = "MoonRabbitSpecialUnitData";
        public const string SPECIAL_GUEST_ID_PRIDE = "PrideSpecialUnitData";
        public const string SPECIAL_GUEST_ID_PLANE_FOX = "PlaneFoxSpecialUnitData";
        public const string SPECIAL_GUEST_ID_HARVEST = "HarvestSpecialUnitData";
        public const string SPECIAL_GUEST_ID_SPOOKY = "SpookySpecialUnitData";
        public const string SPECIAL_GUEST_ID_WINTER = "WinterSpecialUnitData";
        public const string SPECIAL_GUEST_ID_EASTER = "EasterSpecialUnitData";
        public const string SPECIAL_GUEST_ID_EARTH = "EarthSpecialUnitData";
        public const string SPECIAL_GUEST_ID_SUMMER = "SummerSpecialUnitData";
        public const string SPECIAL_GUEST_ID_RICHMOND = "RichmondSpecialUnitData";
        public const string SPECIAL_GUEST_ID_NINA = "NinaSpecialUnitData";
        public const string SPECIAL_GUEST_ID_SILVERTAIL = "SilvertailSpecialUnitData";

        /// <summary>
        /// Staff ids end in "StaffUnitData".
        /// </summary>
        public const string STAFF_ID_CHEF = "ChefStaffUnitData";
        public const string STAFF_ID_PROMOTER = "PromoterStaffUnitData";
        public const string STAFF_ID_BAKER = "BakerStaffUnitData";
        public const string STAFF_ID_ACCOUNTANT = "AccountantStaffUnitData";
        public const string STAFF_ID_MUSICIAN = "MusicianStaffUnitData";
        public const string STAFF_ID_SALESMAN = "SalesmanStaffUnitData";
        public const string STAFF_ID_ICEBREAKER = "IcebreakerStaffUnitData";
        public const string STAFF_ID_GODMOTHER = "GodmotherStaffUnitData";
        public const string STAFF_ID_WAITER = "WaiterStaffUnitData";
        public const string STAFF_ID_ATTENDANT = "AttendantStaffUnitData";
        public const string STAFF_ID_GARDENER = "GardenerStaffUnitData";

        /// <summary>
        /// Fairy ids end in "FairyUnitData". Of the three fairies, only Yang has a sprite below.
        /// </summary>
        public const string FAIRY_ID_YANG = "YangFairyUnitData";
        public const string FAIRY_ID_MANNY = "MannyFairyUnitData";
        public const string FAIRY_ID_AETHER = "AetherFairyUnitData";

        /// <summary>
        /// The constant names do not follow the id strings, so these ids must stay in sync with the
        /// unit data rather than being derived from the names.
        /// </summary>
        public const string LIMITED_TIME_GUEST_ID_SAILOR_RHEA = "TimeLimited02GuestUnitData";
        public const string LIMITED_TIME_GUEST_ID_STAR_TRISH = "TimeLimited04GuestUnitData";
        /// <summary>
        /// These two ids end in a word rather than a number, unlike the two above, and neither one
        /// gets a tip from the lookup below.
        /// </summary>
        public const string LIMITED_TIME_GUEST_ID_LANTERN_DRAGON = "TimeLimitedLanternGuestUnitData";
        public const string LIMITED_TIME_GUEST_ID_VALENTINE = "TimeLimitedValentineGuestUnitData";

        // assets
        public static SkyAssetSprite SPRITE_EMPTY = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.SpriteSheetWithKey, new string[] { "vfx/shared/textures.hd", "Empty" });

        /// <summary>
        /// This entry carries a third element in its key array, unlike the cutscene sprites.
        /// </summary>
        public static SkyAssetSprite STAFF_SPRITE_CHEF_DEFAULT = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.SpriteSheetWithKey, new string[] { "units/staff/textures.hd", "Staff_Chef", "Staff_Chef_0" });
        /// <summary>
        /// The cutscene sprites share the sheet "cutscenes/shared/units/textures.hd" and differ
        /// only by key. Each key names a character and a mood, such as Chef with Angry, Cry, Joy
        /// and Think.
        /// </summary>
        public static SkyAssetSprite STAFF_SPRITE_CHEF_ANGRY = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.SpriteSheetWithKey, new string[] { "cutscenes/shared/units/textures.hd", "Cutscene_Chef_Angry" });
        public static SkyAssetSprite STAFF_SPRITE_CHEF_CRY = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.SpriteSheetWithKey, new string[] { "cutscenes/shared/units/textures.hd", "Cutscene_Chef_Cry" });
        public static SkyAssetSprite STAFF_SPRITE_CHEF_JOY = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.SpriteSheetWithKey, new string[] { "cutscenes/shared/units/textures.hd", "Cutscene_Chef_Joy" });
        public static SkyAssetSprite STAFF_SPRITE_CHEF_THINK = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.SpriteSheetWithKey, new string[] { "cutscenes/shared/units/textures.hd", "Cutscene_Chef_Think" });
        public static SkyAssetSprite FAIRY_SPRITE_YANG = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.SpriteSheetWithKey, new string[] { "cutscenes/shared/units/textures.hd", "Cutscene_Fairy_Yang" });
        public static SkyAssetSprite STAFF_SPRITE_PROMOTER_NERVOUS = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.SpriteSheetWithKey, new string[] { "cutscenes/shared/units/textures.hd", "Cutscene_Promoter_Nervous" });

        /// <summary>
        /// Returns a localized tip only for the listed limited-time guests; every other id gives
        /// null, so callers must handle null. The return statement relies on StringParamLoc
        /// converting to string.
        /// </summary>
        public static string GetUnitBattlePassDialogTip(string unitTemplateId)
        {
            // show these ones only
            switch (unitTemplateId)
            {
                // A string switch compares ordinally, so an id that differs only in case, or that
                // has extra spaces, falls through to null.
                case LIMITED_TIME_GUEST_ID_SAILOR_RHEA:
                    // The tip keys follow the pattern LimitedTimeGuest/ plus the guest's name plus
                    // "Tip".
                    return new StringParamLoc("LimitedTimeGuest/SailorRheaTip");
                case LIMITED_TIME_GUEST_ID_STAR_TRISH:
                    return new StringParamLoc("LimitedTimeGuest/StarTrishTip");
            }
            // The Lantern Dragon and Valentine ids also reach this line.
            return null;
        }

    }
}
