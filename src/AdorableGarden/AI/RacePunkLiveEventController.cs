/*
 * Supplies the Punk race event's HUD icon, localized title and store and avatar sprites from fixed
 * addressable paths under event/race/punk, for the base controller's store offers.
 */
using I2.Loc;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;

namespace Miraren.AdorableGarden.AI {
	public class RacePunkLiveEventController : RaceLiveEventController {

		public RacePunkLiveEventController() : base(LiveEventType.Punk, "PunkLootboxTemplate") {
		}

		public override SkyAssetPrefab GetHudIconPrefab() {
			return new SkyAssetPrefab(AssetLoadType.ADDRESSABLE_ASSET, "event/race/punk/prefabs", "RaceHudIcon_Punk");
		}

		public override StringParamLoc GetEventName() {
			return new StringParamLoc(ScriptLocalization.Race.Title, ScriptLocalization.Race_Title.Punk, ScriptLocalization.Race.TitleRace);
		}

		public override SkyAssetSprite GetStoreOpenItemSprite() {
			return new SkyAssetSprite(AssetLoadType.ADDRESSABLE_ASSET, "event/race/punk/textures.hd", "LootboxPunk", "LootboxPunk_Open");
		}

		/// <summary>
		/// unitIndex is zero-based and asset names start at 1, so index 0 loads Featured_Avatar1.
		/// </summary>
		public override SkyAssetSprite GetFeaturedAvatarSprite(int unitIndex) {
			return new SkyAssetSprite(AssetLoadType.ADDRESSABLE_ASSET, "event/race/punk/textures.hd", string.Format("Featured_Avatar{0}", unitIndex + 1));
		}
	}
}
