/*
 * Supplies the Alice race event's art and title: addressable bundles under event/race/alice, a
 * title built from three localization terms, and lootbox and avatar sprites that the base
 * controller's store offers display.
 */
using I2.Loc;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;

namespace Miraren.AdorableGarden.AI {
	public class RaceAliceLiveEventController : RaceLiveEventController {

		public RaceAliceLiveEventController() : base(LiveEventType.Alice, "AliceLootboxTemplate") {
		}

		public override SkyAssetPrefab GetHudIconPrefab() {
			return new SkyAssetPrefab(AssetLoadType.ADDRESSABLE_ASSET, "event/race/alice/prefabs", "RaceHudIcon_Alice");
		}

		public override StringParamLoc GetEventName() {
			return new StringParamLoc(ScriptLocalization.Race.Title, ScriptLocalization.Race_Title.Alice, ScriptLocalization.Race.TitleRace);
		}

		public override SkyAssetSprite GetStoreOpenItemSprite() {
			return new SkyAssetSprite(AssetLoadType.ADDRESSABLE_ASSET, "event/race/alice/textures.hd", "LootboxAlice", "LootboxAlice_Open");
		}

		/// <summary>
		/// unitIndex is zero-based and asset names start at 1, so index 0 loads Featured_Avatar1.
		/// </summary>
		public override SkyAssetSprite GetFeaturedAvatarSprite(int unitIndex) {
			return new SkyAssetSprite(AssetLoadType.ADDRESSABLE_ASSET, "event/race/alice/textures.hd", string.Format("Featured_Avatar{0}", unitIndex + 1));
		}
	}
}
