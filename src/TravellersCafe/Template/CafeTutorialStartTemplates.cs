using System.Linq;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// What the first-guest tutorial builds: the second table's slot is listed in the decor upgrade view, and its farm
    /// table is the player's first (free) build; and the skin the promoter starts in.
    /// </summary>
    public static class CafeTutorialStartTemplates
    {
        public static void Register()
        {
            DecorSlotData table2 = DecorSlotData.GetDecorSlotByTemplateId("CafeTable2DecorSlotData");
            table2.isUpgradeable = true;
            table2.decorTemplateIds = table2.decorTemplateIds.Append("CafeTable2FarmDecorData").ToArray();
            DecorData.Add(new DecorData("CafeTable2FarmDecorData", table2.templateId, true));
            // The promoter's base skin, with the dance its auto-promote offer (the Oliver tutorial's) shows.
            SkinData promoterSkin = new SkinData("PromoterBaseSkinData", CoreGameSettings.GetSettings().staffPromoterTemplateId, SkinData.Rarity.Basic);
            promoterSkin.customPrefabs["UnitViewAutoPromote"] = new SkyAssetPrefab(AssetLoadType.AssetBundle, "units/staff/prefabs", "UnitViewAutoPromote") { component = typeof(View.UISpriteSheetAnim) };
            SkinData.Add(promoterSkin);
        }
    }
}
