/*
 * Draws the outfit's icon by borrowing the icon sprite of a loot chest that holds one shard of
 * this outfit template.
 */
using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The outfit's icon in its info.
    /// </summary>
    public class UIOutfitInfoIcon : UIOutfitInfoPart
    {
        public SkyAssetSpriteRenderer iconRndr;

        public override void OnInitialize()
        {
            // When no renderer is assigned, the chest and sprite are not looked up.
            iconRndr?.SetAndUpdateSprite(LootChest.ChestOutfitShard(TemplateId, 1).GetSpriteAsset(ChestIconType.Icon));
        }
    }
}
