/*
 * Catch-up offer for the Magic merge event. It fixes the event type, the localized name, and the
 * Magic School popup and icon prefabs. The id, price, time window and contents all come from
 * SkyOfferMergeCatchUpGenerator.
 */
using I2.Loc;
using Miraren;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.AI;

public class SkyOfferMergeMagicCatchUpGenerator : SkyOfferMergeCatchUpGenerator
{
	public SkyOfferMergeMagicCatchUpGenerator()
		: base(MergeEventType.Magic)
	{
	}

	protected override string GetOfferName()
	{
		return ScriptLocalization.Festival.OfferCatchUpName;
	}

	public override SkyAssetPrefab GetPopupPrefab()
	{
		return new SkyAssetPrefab(AssetLoadType.Asset, new string[2] { "event/merge/magicschool/offers/prefabs", "StoreOfferPopup_MergeMagicSchool_CatchUp" });
	}

	public override SkyAssetPrefab GetIconPrefab()
	{
		return new SkyAssetPrefab(AssetLoadType.Asset, new string[2] { "event/merge/magicschool/offers/prefabs", "StoreOfferIcon_MergeMagicSchool_CatchUp" });
	}
}
