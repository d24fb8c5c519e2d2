/*
 * Supplies the Mermaid race event's HUD icon, localized title and store and avatar sprites from
 * fixed addressable paths under event/race/mermaid, for the base controller's store offers.
 */
using I2.Loc;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;

namespace Miraren.AdorableGarden.AI {
	public class RaceMermaidLiveEventController : RaceLiveEventController {

		public RaceMermaidLiveEventController() : base(LiveEventType.Mermaid, "MermaidLootboxTemplate") {
		}

		public override SkyAssetPrefab GetHudIconPrefab() {
			return new SkyAssetPrefab(AssetLoadType.ADDRESSABLE_ASSET, "event/race/mermaid/prefabs", "RaceHudIcon_Mermaid");
		}

		public override StringParamLoc GetEventName() {
			return new StringParamLoc(ScriptLocalization.Race.Title, ScriptLocalization.Race_Title.Mermaid, ScriptLocalization.Race.TitleRace);
		}

		public override SkyAssetSprite GetStoreOpenItemSprite() {
			return new SkyAssetSprite(AssetLoadType.ADDRESSABLE_ASSET, "event/race/mermaid/textures.hd", "LootboxMermaid", "LootboxMermaid_Open");
		}

		/// <summary>
		/// unitIndex is zero-based and asset names start at 1, so index 0 loads Featured_Avatar1.
		/// </summary>
		public override SkyAssetSprite GetFeaturedAvatarSprite(int unitIndex) {
			return new SkyAssetSprite(AssetLoadType.ADDRESSABLE_ASSET, "event/race/mermaid/textures.hd", string.Format("Featured_Avatar{0}", unitIndex + 1));
		}
	}
}
