namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// The garden the start plays: a lounge with two crop floors above it, a gardener for each
    /// crop, Mama Bear, the investor and the two avatars.
    /// </summary>
    public static class GardenStartTemplates
    {
        public const string GARDEN_TEMPLATE_ID = "Garden001GardenTemplate";

        public static void Register()
        {
            GardenTemplate.Register(new GardenTemplate
            {
                templateId = GARDEN_TEMPLATE_ID,
                loungeFloorDef = new LoungeFloorDef(),
                cropFloorDefs = new[]
                {
                    new CropFloorDef { defId = "Carrot001CropTemplate" },
                    new CropFloorDef { defId = "Tomato001CropTemplate" },
                },
            });
            CropTemplate.Register(new CropTemplate { templateId = "Carrot001CropTemplate", name = "Carrot", spritePrefab = new SkyAssetPrefab(AssetLoadType.Bundle, "gardengame/crops/prefabs", "Crop_Carrot001") });
            CropTemplate.Register(new CropTemplate { templateId = "Tomato001CropTemplate", name = "Tomato", spritePrefab = new SkyAssetPrefab(AssetLoadType.Bundle, "gardengame/crops/prefabs", "Crop_Tomato001") });
            UnitTemplate.Register(new StaffUnitTemplate { templateId = "Gardener001StaffUnitTemplate", category = StaffCategory.Worker });
            UnitTemplate.Register(new StaffUnitTemplate { templateId = "Gardener002StaffUnitTemplate", category = StaffCategory.Worker });
            UnitTemplate.Register(new GuestUnitTemplate { templateId = "MamaBear001GuestUnitTemplate" });
            UnitTemplate.Register(new InvestorUnitTemplate { templateId = "Investor001UnitTemplate" });
            UnitTemplate.Register(new AvatarUnitTemplate { templateId = "AvatarYouUnitTemplate" });
            UnitTemplate.Register(new AvatarUnitTemplate { templateId = "AvatarPartnerUnitTemplate" });
        }
    }
}
