/*
 * Starter offer for the Magic merge event. It fixes the event type, the localized name, and the
 * Magic School popup and icon prefabs. The id, price, first-quarter window and generator-item
 * contents come from SkyOfferMergeStarterGenerator.
 */
using I2.Loc;
using Miraren;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.AI;

public class SkyOfferMergeMagicStarterGenerator : SkyOfferMergeStarterGenerator
{
	public SkyOfferMergeMagicStarterGenerator()
		: base(MergeEventType.Magic)
	{
	}

	protected override string GetOfferName()
	{
		return ScriptLocalization.Merge.OfferStarterName;
	}

	public override SkyAssetPrefab GetPopupPrefab()
	{
		return new SkyAssetPrefab(AssetLoadType.Asset, new string[2] { "event/merge/magicschool/offers/prefabs", "StoreOfferPopup_MergeMagicSchool_Starter" });
	}

	public override SkyAssetPrefab GetIconPrefab()
	{
		return new SkyAssetPrefab(AssetLoadType.Asset, new string[2] { "event/merge/magicschool/offers/prefabs", "StoreOfferIcon_MergeMagicSchool_Starter" });
	}
}
