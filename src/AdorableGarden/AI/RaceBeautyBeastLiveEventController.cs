/*
 * Supplies the Beauty and Beast race event's HUD icon, localized title and store and avatar
 * sprites from fixed addressable paths under event/race/beautybeast; the base controller builds
 * its store offers from the open lootbox sprite.
 */
using I2.Loc;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;

namespace Miraren.AdorableGarden.AI {
	public class RaceBeautyBeastLiveEventController : RaceLiveEventController {

		public RaceBeautyBeastLiveEventController() : base(LiveEventType.BeautyBeast, "BeautyBeastLootboxTemplate") {
		}

		public override SkyAssetPrefab GetHudIconPrefab() {
			return new SkyAssetPrefab(AssetLoadType.ADDRESSABLE_ASSET, "event/race/beautybeast/prefabs", "RaceHudIcon_BeautyBeast");
		}

		public override StringParamLoc GetEventName() {
			return new StringParamLoc(ScriptLocalization.Race.Title, ScriptLocalization.Race_Title.BeautyBeast, ScriptLocalization.Race.TitleRace);
		}

		public override SkyAssetSprite GetStoreOpenItemSprite() {
			return new SkyAssetSprite(AssetLoadType.ADDRESSABLE_ASSET, "event/race/beautybeast/textures.hd", "LootboxBeautyBeast", "LootboxBeautyBeast_Open");
		}

		/// <summary>
		/// Asset names are one-based: unitIndex 1 loads Featured_Avatar2.
		/// </summary>
		public override SkyAssetSprite GetFeaturedAvatarSprite(int unitIndex) {
			return new SkyAssetSprite(AssetLoadType.ADDRESSABLE_ASSET, "event/race/beautybeast/textures.hd", string.Format("Featured_Avatar{0}", unitIndex + 1));
		}
	}
}
