/*
 * Fills one item cell of the live-event static store from a single offer. It shows the first
 * reward chest and its name, and for decor uses the name of the decor's slot. It then chooses
 * between a sold-out state and a purchasable state; the purchasable state separately shows whether
 * the prerequisites are met and whether the player can buy the item now.
 */
using Miraren.Loot;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class LiveEventStaticStoreItemCellViewController
    {

        #region --- Event Handling ---

        public static void OnInitialize(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventStaticStoreItemCellView cellView,
            SkySpecialOffer offer,
            UIObjectPool itemChestPool)
        {
            // Only the first chest in the offer's buy list is shown; the cell assumes that list is
            // not empty.
            global::LootData.Chest itemChest = offer.buy[0];
            cellView.anchorItem.SetObjectPool(itemChestPool);
            // The chest widget comes from the shared pool given to the anchor, so cells reuse
            // widgets instead of creating new ones.
            cellView.anchorItem.AddOrGetChild<UIChest>()
                .Initialize(game, gameView, itemChest);

            // name
            string itemName = null;
            if (itemChest.specType == global::Constant.kLootDecor)
            {
                // For decor, the cell shows the name of the decor slot found through the decor id,
                // not the item's loot name.
                itemName = DecorSlotData.GetDecorSlotByTemplateId(DecorSlotData.GetDecorSlotIdByDecorId(itemChest.dropType)).name;
            }
            else
            {
                itemName = itemChest.GetLootName();
            }
            cellView.nameText.SetText(itemName);

            // unlock panels and lock panels
            if (offer.boughtCount >= offer.maxPurchaseCount)
            {
                cellView.uiCost.gameObject.SetActive(false);

                cellView.unlockedPanel.SetActive(true);

                cellView.lockedPanel.SetActive(false);
                cellView.lockedCanvasGroup.enabled = false;
                foreach (GameObject canUnlockPanel in cellView.canUnlockPanels)
                {
                    if (canUnlockPanel != null)
                        canUnlockPanel.SetActive(false);
                }
            }
            else
            {
                cellView.uiCost.gameObject.SetActive(true);
                cellView.uiCost.Initialize(game, gameView, offer.cost);

                cellView.unlockedPanel.SetActive(false);

                // check unlockability
                bool isCostMet = game.IsHaveEnough(offer.cost);
                // Offers that are not decor have no prerequisite, so only the cost decides whether
                // they are available.
                bool isPrereqMet = true; // true for default (ex: soft currency offer, bingo balls, etc...)

                // check prerequisite on decor offer
                if (itemChest.specType == global::Constant.kLootDecor)
                {
                    DecorData data = DecorData.GetDecorById(itemChest.dropType);
                    isPrereqMet = game.IsUnlockRequirementsMet(data.requirements);
                }

                bool isOfferAvailable = isCostMet && isPrereqMet;

                // is it locked?
                cellView.lockedPanel.SetActive(!isPrereqMet);

                // adjust the opacity of cost content based on whether have enough cost or not
                cellView.lockedCanvasGroup.enabled = !isOfferAvailable;

                // update the can unlock icon
                foreach (GameObject canUnlockPanel in cellView.canUnlockPanels)
                {
                    if (canUnlockPanel != null)
                        canUnlockPanel.SetActive(isOfferAvailable);
                }
            }
        }

        #endregion
    }
}
