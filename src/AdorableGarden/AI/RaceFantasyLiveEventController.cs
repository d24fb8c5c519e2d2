/*
 * Supplies the Fantasy race event's HUD icon, localized title and store and avatar sprites from
 * fixed addressable paths under event/race/fantasy, for the base controller's store offers.
 */
using I2.Loc;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;

namespace Miraren.AdorableGarden.AI {
	public class RaceFantasyLiveEventController : RaceLiveEventController {

		public RaceFantasyLiveEventController() : base(LiveEventType.Fantasy, "FantasyLootboxTemplate") {
		}

		public override SkyAssetPrefab GetHudIconPrefab() {
			return new SkyAssetPrefab(AssetLoadType.ADDRESSABLE_ASSET, "event/race/fantasy/prefabs", "RaceHudIcon_Fantasy");
		}

		public override StringParamLoc GetEventName() {
			return new StringParamLoc(ScriptLocalization.Race.Title, ScriptLocalization.Race_Title.Fantasy, ScriptLocalization.Race.TitleRace);
		}

		public override SkyAssetSprite GetStoreOpenItemSprite() {
			return new SkyAssetSprite(AssetLoadType.ADDRESSABLE_ASSET, "event/race/fantasy/textures.hd", "LootboxFantasy", "LootboxFantasy_Open");
		}

		/// <summary>
		/// unitIndex is zero-based and asset names start at 1, so index 2 loads Featured_Avatar3.
		/// </summary>
		public override SkyAssetSprite GetFeaturedAvatarSprite(int unitIndex) {
			return new SkyAssetSprite(AssetLoadType.ADDRESSABLE_ASSET, "event/race/fantasy/textures.hd", string.Format("Featured_Avatar{0}", unitIndex + 1));
		}
	}
}
