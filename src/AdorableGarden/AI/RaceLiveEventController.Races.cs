/*
 * Defines the concrete race live-event controllers, one per themed race. Each pairs a
 * LiveEventType with a lootbox template name and passes both to the base constructor. Four of them
 * override the same four hooks with hard-coded asset paths under event/race/<theme> and fixed
 * localization entries. The Train controller overrides nothing and gives
 * RaceLiveEventControllerAutoDefine a theme key instead. The overrides keep no state, and each
 * call builds a new descriptor object.
 */
using Miraren;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;


namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// School controller. It is paired with "SchoolLootboxTemplate", and every asset it returns
    /// comes from the event/race/school folders.
    /// </summary>
    public class RaceSchoolLiveEventController : RaceLiveEventController
    {
        public RaceSchoolLiveEventController () :
            base (LiveEventType.RaceSchool, "SchoolLootboxTemplate"){}

        /// <summary>
        /// The HUD icon prefab is loaded from the theme's prefabs folder, while the sprites below
        /// come from textures.hd. A new theme has to supply both folders.
        /// </summary>
        public override SkyAssetPrefab GetHudIconPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "event/race/school/prefabs",
                                       "RaceHudIcon_School");
        }

        /// <summary>
        /// The title is built from three localization entries. Race.Title and Race.TitleRace are
        /// shared by every controller in this file; only the middle Race_Title entry changes per
        /// theme.
        /// </summary>
        public override StringParamLoc GetEventName ()
        {
            return new StringParamLoc (I2.Loc.ScriptLocalization.Race.Title,
                                       I2.Loc.ScriptLocalization.Race_Title.School,
                                       I2.Loc.ScriptLocalization.Race.TitleRace);
        }

        /// <summary>
        /// Returns the opened-lootbox sprite, named by the two strings after the folder path; the
        /// second is the first with "_Open" appended.
        /// </summary>
        public override SkyAssetSprite GetStoreOpenItemSprite()
        {
            return new SkyAssetSprite (AssetLoadType.Sky, "event/race/school/textures.hd",
                                       "LootboxSchool", "LootboxSchool_Open");
        }

        /// <summary>
        /// unitIndex is zero-based but sprite names start at 1. For example, unitIndex 0 loads
        /// "Featured_Avatar1" and unitIndex 2 loads "Featured_Avatar3". There is no range check, so
        /// an index without a matching sprite is passed through as is.
        /// </summary>
        public override SkyAssetSprite GetFeaturedAvatarSprite (int unitIndex)
        {
            return new SkyAssetSprite (AssetLoadType.Sky,
                "event/race/school/textures.hd", $"Featured_Avatar{unitIndex + 1}");
        }
    }

    /// <summary>
    /// Sherlock controller. It has the same layout as the school one, with every folder, prefab and
    /// sprite name switched to the sherlock theme.
    /// </summary>
    public class RaceSherlockLiveEventController : RaceLiveEventController
    {
        public RaceSherlockLiveEventController () :
            base (LiveEventType.RaceSherlock, "SherlockLootboxTemplate"){}

        public override SkyAssetPrefab GetHudIconPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "event/race/sherlock/prefabs",
                                       "RaceHudIcon_Sherlock");
        }

        public override StringParamLoc GetEventName ()
        {
            return new StringParamLoc (I2.Loc.ScriptLocalization.Race.Title,
                                       I2.Loc.ScriptLocalization.Race_Title.Sherlock,
                                       I2.Loc.ScriptLocalization.Race.TitleRace);
        }

        public override SkyAssetSprite GetStoreOpenItemSprite()
        {
            return new SkyAssetSprite (AssetLoadType.Sky, "event/race/sherlock/textures.hd",
                                       "LootboxSherlock", "LootboxSherlock_Open");
        }

        /// <summary>
        /// Uses the same shift from zero-based index to one-based name: unitIndex 1 maps to
        /// "Featured_Avatar2" in the sherlock textures folder.
        /// </summary>
        public override SkyAssetSprite GetFeaturedAvatarSprite (int unitIndex)
        {
            return new SkyAssetSprite (AssetLoadType.Sky,
                "event/race/sherlock/textures.hd", $"Featured_Avatar{unitIndex + 1}");
        }
    }

    /// <summary>
    /// Thirties controller, paired with "ThirtiesLootboxTemplate". Its assets resolve under
    /// event/race/thirties.
    /// </summary>
    public class RaceThirtiesLiveEventController : RaceLiveEventController
    {
        public RaceThirtiesLiveEventController () :
            base (LiveEventType.RaceThirties, "ThirtiesLootboxTemplate"){}

        public override SkyAssetPrefab GetHudIconPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "event/race/thirties/prefabs",
                                       "RaceHudIcon_Thirties");
        }

        public override StringParamLoc GetEventName ()
        {
            return new StringParamLoc (I2.Loc.ScriptLocalization.Race.Title,
                                       I2.Loc.ScriptLocalization.Race_Title.Thirties,
                                       I2.Loc.ScriptLocalization.Race.TitleRace);
        }

        public override SkyAssetSprite GetStoreOpenItemSprite()
        {
            return new SkyAssetSprite (AssetLoadType.Sky, "event/race/thirties/textures.hd",
                                       "LootboxThirties", "LootboxThirties_Open");
        }

        public override SkyAssetSprite GetFeaturedAvatarSprite (int unitIndex)
        {
            return new SkyAssetSprite (AssetLoadType.Sky,
                "event/race/thirties/textures.hd", $"Featured_Avatar{unitIndex + 1}");
        }
    }
    
    /// <summary>
    /// Train controller. It defines no overrides of its own, so every hook comes from
    /// RaceLiveEventControllerAutoDefine. That base receives the key "Train" ahead of the event
    /// type and template name.
    /// </summary>
    public class RaceTrainLiveEventController : RaceLiveEventControllerAutoDefine
    {
        public RaceTrainLiveEventController () :
            base ("Train", LiveEventType.RaceTrain, "TrainLootboxTemplate") {}
    }

    /// <summary>
    /// Wedding controller. Its folders and asset names use the lowercase "wedding" theme.
    /// </summary>
    public class RaceWeddingLiveEventController : RaceLiveEventController
    {
        public RaceWeddingLiveEventController () :
            base (LiveEventType.RaceWedding, "WeddingLootboxTemplate"){}

        public override SkyAssetPrefab GetHudIconPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "event/race/wedding/prefabs",
                                       "RaceHudIcon_Wedding");
        }

        /// <summary>
        /// The title key here is RoyalWedding, which does not match the folder name "wedding".
        /// Renaming one of them does not rename the other.
        /// </summary>
        public override StringParamLoc GetEventName ()
        {
            return new StringParamLoc (I2.Loc.ScriptLocalization.Race.Title,
                                       I2.Loc.ScriptLocalization.Race_Title.RoyalWedding,
                                       I2.Loc.ScriptLocalization.Race.TitleRace);
        }

        public override SkyAssetSprite GetStoreOpenItemSprite()
        {
            return new SkyAssetSprite (AssetLoadType.Sky, "event/race/wedding/textures.hd",
                                       "LootboxWedding", "LootboxWedding_Open");
        }

        public override SkyAssetSprite GetFeaturedAvatarSprite (int unitIndex)
        {
            return new SkyAssetSprite (AssetLoadType.Sky,
                "event/race/wedding/textures.hd", $"Featured_Avatar{unitIndex + 1}");
        }
    }
}
