/*
 * Fills one decor grid cell from its template and the player's house data, and decides whether its
 * alert badge shows. Initialize sets the icon, info, spare-count panel, cost button, alert and
 * animated marker, and skips the optional parts that are null. Refresh reruns Initialize with the
 * ids the cell already holds. UpdateAlert, which Initialize calls, picks its alert rule by the
 * cell's house category.
 */
using I2.Loc;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Localize;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class UIHouseDecorCellExt
    {
        #region Initialize
        public static void Initialize(HouseGame game, HouseGameView gameView, UIHouseDecorCell cell, HouseCategory houseCategory, string templateId, long instanceId)
        {
            var decorTemplate = HouseDecorTemplate.GetById(templateId);
            cell.icon?.SetAndUpdateSprite(decorTemplate.thumbnailSprite, null);
            cell.decorInfo?.Initialize(game, gameView, templateId);
            if (cell.ownedPanel != null)
            {
                var usedCount = 0;
                var ownedCount = 0;
                // For categories where only decor can be bought, both counts come from the one
                // house of that category: used is how many are placed in it, and owned is how many
                // its house template lists. If there is no such house, both stay 0.
                if (cell.HouseCategory.IsCanPurchaseDecorOnly())
                {
                    var house = game.houseManager.GetHouse(new HouseType(cell.HouseCategory));
                    if (house != null)
                    {
                        var houseTemplate = HouseTemplate.GetById(house.houseTemplateId);
                        usedCount = house.CountHouseDecor(templateId);
                        ownedCount = houseTemplate.GetDecorCount(templateId);
                    }
                }
                else
                {
                    // Otherwise both counts come from the house manager across all houses; the
                    // flag passed is true only for Background cells.
                    usedCount = game.houseManager.GetHouseDecorUsedCount(templateId, cell.HouseCategory == HouseCategory.Background);
                    ownedCount = game.houseManager.GetHouseDecorOwnedCount(templateId);
                }
                var remainCount = ownedCount - usedCount;
                // The panel shows only when more than one copy is spare. Owned 3 and used 1 gives
                // 2, so the panel shows "2". Owned 2 and used 1 gives 1, which hides it, as does
                // zero or a negative result.
                if (remainCount > 1)
                {
                    cell.ownedPanel.SetActive(true);
                    cell.ownedCountText.SetText(new StringParamLoc(ScriptLocalization.Common.Count, remainCount));
                }
                else
                {
                    cell.ownedPanel.SetActive(false);
                }
            }
            if (cell.costButton != null)
            {
                var cost = decorTemplate.GetCost(game.houseManager);
                cell.costButton.Initialize(game, gameView, cost);
            }
            cell.UpdateAlert(game, gameView);
            if (cell.anchorAnimated != null)
                cell.anchorAnimated.AddOrRemoveChild(decorTemplate.isAnimated);
        }
        public static void Refresh(HouseGame game, HouseGameView gameView, UIHouseDecorCell cell)
        {
            cell.Initialize(game, gameView, cell.HouseCategory, cell.TemplateId, cell.InstanceId);
        }
        #endregion
        #region Event
        public static void UpdateAlert(BaseGame game, BaseGameView gameView, UIHouseDecorCell cell)
        {
            // Character cells alert while the decor is still unseen; Background cells leave the
            // alert untouched.
            if (cell.HouseCategory == HouseCategory.Character)
            {
                var isSeenBefore = game.houseManager.IsHouseDecorSeenBefore(cell.TemplateId);
                cell.anchorAlert.AddOrRemoveChild(!isSeenBefore);
            }
            else if (cell.HouseCategory != HouseCategory.Background)
            {
                var lootChest = HouseDecorTemplate.GetById(cell.TemplateId).GetCost(game.houseManager);
                var isHaveEnough = false;
                // Fortune and PianoFortune costs are never checked against the player's balance,
                // so their alert goes off. A Fortune cost rebuilds the cost button, while a
                // PianoFortune cost leaves it as it is.
                if (lootChest.specType != SpecType.Fortune && lootChest.specType != SpecType.PianoFortune)
                {
                    isHaveEnough = game.IsHaveEnough(lootChest);
                    cell.costButton.Refresh(game, gameView);
                }
                else if (lootChest.specType == SpecType.Fortune)
                {
                    cell.costButton.Initialize(game, gameView, lootChest);
                }
                cell.anchorAlert.AddOrRemoveChild(isHaveEnough);
            }
        }
        #endregion
    }
}
