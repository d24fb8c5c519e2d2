using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// Definition of a yard: its decor slots in price order and its honey boxes.
    /// </summary>
    public class YardTemplate : TemplateBase<YardTemplate>
    {
        public string name;
        public SkyAssetSprite yardThumbnail;
        public SkyAssetPrefab yardPrefab;
        public string[] decorSlotIds = new string[0];
        public ItemBoxDef[] itemBoxDefs = new ItemBoxDef[0];

        public static YardTemplate GetById(string templateId)
        {
            return Find(templateId);
        }

        public bool IsHasDecorSlot(string decorSlotId)
        {
            return Array.IndexOf(decorSlotIds, decorSlotId) >= 0;
        }

        public ItemBoxDef GetItemBoxDefById(string itemBoxId)
        {
            return Array.Find(itemBoxDefs, def => def.itemBoxId == itemBoxId);
        }
    }

    /// <summary>
    /// A box visitors drop a resource into.
    /// </summary>
    public partial class ItemBoxDef
    {
        public string itemBoxId;
        public SpecType specType;
        public SkyAssetPrefab itemPrefab;
        public int startCapacity;
    }

    /// <summary>
    /// Definition of a yard decor slot: where it stands, the decor it starts with, and per tier the
    /// reward picks.
    /// </summary>
    public partial class DecorSlotTemplate : TemplateBase<DecorSlotTemplate>
    {
        public string placementId;
        public string initialDecorId;
        public SkyAssetPrefab viewPrefab;
        public List<LootChoice[]> tiers = new List<LootChoice[]>();

        public static DecorSlotTemplate GetById(string templateId)
        {
            return Find(templateId);
        }
    }
}
