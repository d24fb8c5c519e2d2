namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// The Magic School merge board the start ships (the event itself runs in the windows of
    /// GardenEventsStartTemplates' calendar): the tree, cauldron and fairy generators its orders name
    /// (two tiers each for the tree and the cauldron, one for the fairy), the phoenix fire and chest
    /// generators, and the item series they spawn, each worth twice its tier below in orders and
    /// freed for 5 gems as a bubble, the staff who place the orders, and the outfit boxes its store
    /// sells (one and three rolls of a common outfit).
    /// </summary>
    public static class MergeStartTemplates
    {
        public static void Register()
        {
            Generators("MagicGenTree", "MBItemMagicTome_00Template", "MBItemMagicWand_00Template", 2);
            Generators("MagicGenCauldron", "MBItemMagicSlime_00Template", "MBItemMagicShrooms_00Template", 2);
            Generators("MagicGenFairy", "MBItemMagicJewelry_00Template", null, 1);
            Generators("MagicGenPhoenixFire", "MBItemMagicFeather_00Template", null, 1);
            Generators("MagicGenChest", "MBLootItemMagicCoins_00Template", null, 2);
            Items("MagicTome", 5);
            Items("MagicWand", 3);
            Items("MagicSlime", 5);
            Items("MagicShrooms", 3);
            Items("MagicJewelry", 4);
            Items("MagicFeather", 3);
            foreach (Util.StringIntPair orderUnit in new AI.MergeEventMagicSchoolController().GetOrderUnitTemplatesBySets())
            {
                UnitTemplate.Register(new RareStaffUnitTemplate { templateId = orderUnit.key });
            }
            MBItemSeriesTemplate.Register(new MBItemSeriesTemplate { templateId = "MBItemSeriesMagicCoinsTemplate", mbItemIds = new[] { "MBLootItemMagicCoins_00Template" } });
            MBItemTemplate.Register(new MBLootItemTemplate { templateId = "MBLootItemMagicCoins_00Template", mbSeriesId = "MBItemSeriesMagicCoinsTemplate", drop = new Loot.LootChest(Loot.SpecType.SpecType_Merge4, new Numeric.IdleNum(1), null) });
            LootboxTemplate.Register(new LootboxTemplate { templateId = "MagicSchoolLootboxTemplate", numLootRolls = 1, lootDef = new[] { new Loot.LootChest(Loot.SpecType.OutfitBoxOpen, 1) { dropType = nameof(GearRarity.COMMON) } } });
            LootboxTemplate.Register(new LootboxTemplate { templateId = "MagicSchoolLegendaryLootboxTemplate", numLootRolls = 3, lootDef = new[] { new Loot.LootChest(Loot.SpecType.OutfitBoxOpen, 1) { dropType = nameof(GearRarity.COMMON) } } });
        }

        static void Generators(string name, string fillerItemId, string otherItemId, int tiers)
        {
            string[] itemIds = new string[tiers];
            for (int tier = 0; tier < tiers; tier++)
            {
                itemIds[tier] = "MBGenItem" + name + "_0" + tier + "Template";
                MBItemTemplate.Register(new MBGenItemTemplate
                {
                    templateId = itemIds[tier], mbSeriesId = "MBItemSeries" + name + "Template", charges = 10, cdSec = 1800, spawnItemsInSet = 10, isCostEnergy = true, spawnFillerItemId = fillerItemId,
                    otherItemChances = otherItemId == null ? null : new[] { new MBGenChanceDef { itemTemplateId = otherItemId, dropChances = new[] { new Vec2Int(2, 1), new Vec2Int(3, 1) } } },
                });
            }
            MBItemSeriesTemplate.Register(new MBItemSeriesTemplate { templateId = "MBItemSeries" + name + "Template", mbItemIds = itemIds });
        }

        static void Items(string name, int tiers)
        {
            string[] itemIds = new string[tiers];
            for (int tier = 0; tier < tiers; tier++)
            {
                itemIds[tier] = "MBItem" + name + "_0" + tier + "Template";
                MBItemTemplate.Register(new MBItemTemplate { templateId = itemIds[tier], mbSeriesId = "MBItemSeries" + name + "Template", orderValue = 2 << tier, bubbleCost = 5, isCanDel = true });
            }
            MBItemSeriesTemplate.Register(new MBItemSeriesTemplate { templateId = "MBItemSeries" + name + "Template", mbItemIds = itemIds });
        }
    }
}
