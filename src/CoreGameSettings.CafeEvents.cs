namespace Miraren
{
    /// <summary>
    /// The fixed settings the cafe tutorials, notifications and HUD read: the decor slots they point at,
    /// the recipe the recipe tutorial teaches (the angry-guest tutorial's when its guest names none), and the rooms in their order.
    /// </summary>
    public partial class CoreGameSettings
    {
        public string angryGuestTutorialRecipe = "SpaghettiBologneseRecipeData";
        public string cafeMenuDecorSlotId = "CafeMenuDecorSlotData";
        public string cafeTableSoftGuideDecorSlotId = "CafeTable2DecorSlotData";
        public string cafeTableSoftGuideStarterDecorId = "CafeTable2FarmDecorData";
        public string cafeTableSoftGuideDecorSlotId2 = "CafeTable3DecorSlotData";
        public string cafeTableSoftGuideStarterDecorId2 = "CafeTable3FarmDecorData";
        public string campTent1DecorSlotId = "CampTent1DecorSlotData";
        public string campTent2DecorSlotId = "CampTent2DecorSlotData";
        public string campTent3DecorSlotId = "CampTent3DecorSlotData";
        public string erikaSpecialUnitId = "ErikaSpecialUnitData";
        public string[] roomIds => new[] { cafeRoomId, bakeryRoomId, campRoomId, sanctuaryRoomId };
        public SkyAssetPrefab storeOverlayPrefab = new SkyAssetPrefab(AssetLoadType.AssetBundle, "ui/store", "StoreOverlay");
    }
}
