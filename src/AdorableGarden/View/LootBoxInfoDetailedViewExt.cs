/*
 * Fills the detailed loot box info panel from a template id: name, roll count, an optional
 * guaranteed-shard line, the large icon, and two scrollers for the same template. An unknown id
 * returns before anything is set, leaving the view as it was.
 */
using I2.Loc;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.View
{
    public static class LootBoxInfoDetailedViewExt
    {
        #region public
        
        public static void Initialize(BaseGame game, BaseGameView gameView, LootBoxInfoDetailedView infoView,
            string lootboxTemplateId)
        {
            LootboxTemplate lootboxTemplate = LootboxTemplate.GetLootboxTemplateById(lootboxTemplateId);
            if (lootboxTemplate == null)
            {
                return;
            }
            
            infoView.nameText.SetText(lootboxTemplate.name);
            infoView.itemCountText.SetText((string)new StringParamLoc(ScriptLocalization.LootBox.ItemCount,
                lootboxTemplate.numLootRolls));

            // The shard description is optional on the view. When present, it is shown only for
            // templates with a guaranteed roll and filled with that roll's drop count, the number
            // of opens until the guarantee and the box name.
            if (infoView.featuredShardDescText != null)
            {
                if (lootboxTemplate.guaranteedRoll != null)
                {
                    infoView.featuredShardDescText.gameObject.SetActive(true);
                    IdleNum dropCount = lootboxTemplate.guaranteedRoll.dropCount;
                    infoView.featuredShardDescText.SetText((string)new StringParamLoc(ScriptLocalization.LootBox.ItemShardDesc,
                        (int)dropCount, lootboxTemplate.timesTillGuarantee,
                        lootboxTemplate.name));
                }
                else
                {
                    infoView.featuredShardDescText.gameObject.SetActive(false);
                }
            }
            
            infoView.anchorIcon.SetPrefab(lootboxTemplate.largeIconPrefab);
            infoView.anchorIcon.AddChild();
            
            infoView.outfitScroller.Initialize(game, gameView, lootboxTemplateId, true);
            infoView.shardCountScroller.Initialize(game, gameView, lootboxTemplateId, true);
        }
        
        #endregion
    }
}
