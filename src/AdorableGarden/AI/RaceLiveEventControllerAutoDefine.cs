/*
 * Derives every asset path, HUD icon and title key for a race event from a single theme name, so a
 * subclass only passes the name, the event type and the lootbox id. Because ToLower is called on
 * it, the name must not be null.
 */
using System;
using I2.Loc;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;

namespace Miraren.AdorableGarden.AI {
	
	public abstract class RaceLiveEventControllerAutoDefine : RaceLiveEventController {
		
		protected string name;
		protected string prefabsBundle;
		protected string texturesBundle;
		protected string hudIconName;

		/// <summary>
		/// For "PastelGoth", this yields "event/race/pastelgoth/textures.hd",
		/// "event/race/pastelgoth/prefabs" and "RaceHudIcon_PastelGoth". Bundle paths are
		/// lowercased, while asset names keep the given casing.
		/// </summary>
		protected RaceLiveEventControllerAutoDefine(string name, LiveEventType supportedType, string featuredLootboxId) : base(supportedType, featuredLootboxId) {
			this.name = name;
			var nameLower = name.ToLower();
			texturesBundle = "event/race/" + nameLower + "/textures.hd";
			prefabsBundle = "event/race/" + nameLower + "/prefabs";
			hudIconName = "RaceHudIcon_" + name;
		}

		public override SkyAssetPrefab GetHudIconPrefab() {
			return new SkyAssetPrefab(AssetLoadType.ADDRESSABLE_ASSET, prefabsBundle, hudIconName);
		}

		public override StringParamLoc GetEventName() {
			// The title key is built as text, e.g. "Race/Title/Pirate", so no generated
			// localization property is needed for new themes.
			return new StringParamLoc(ScriptLocalization.Race.Title, "Race/Title/" + name, ScriptLocalization.Race.TitleRace);
		}

		public override SkyAssetSprite GetStoreOpenItemSprite() {
			// Names include "Race", e.g. "LootboxRacePirate" and "LootboxRacePirate_Open", which
			// gives the base class the closed sprite "LootboxRacePirate_Close".
			return new SkyAssetSprite(AssetLoadType.ADDRESSABLE_ASSET, texturesBundle, "LootboxRace" + name, "LootboxRace" + name + "_Open");
		}

		public override SkyAssetSprite GetFeaturedAvatarSprite(int unitIndex) {
			return new SkyAssetSprite(AssetLoadType.ADDRESSABLE_ASSET, texturesBundle, string.Format("Featured_Avatar{0}", unitIndex + 1));
		}
	}
}
