/*
 * Sets up one cell of the decor purchase list in one of these display states: locked with unmet
 * requirements, locked but with requirements met, or already unlocked (in use or not in use). The
 * decorInfo panel is initialized first in every case. The panel groups are then toggled so that
 * exactly one of the purchasedInUse, purchasedNotInUse or notPurchased sets is active.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.View {
    public static class DecorPurchaseCellViewController {
        public static void OnInitialize(TravellersCafe.Core.CoreGame game, CoreGameView gameView, DecorPurchaseCellView cellView, DecorSlot decorSlot, DecorData decorData) {
            cellView.decorInfo.Initialize(game, gameView, decorData.templateId);

            // Locked branch: the cell is dimmed to half alpha. A null requirements array counts as
            // met; otherwise the scan stops at the first unmet requirement.
            if (decorSlot.IsUnlocked(decorData.templateId) == false) {
                cellView.lockCanvasGroup.alpha = 0.5f;
                var isMeetRequirement = true;
                if (decorData.requirements != null) {
                    foreach (var requirement in decorData.requirements) {
                        if (game.IsUnlockRequirementMet(requirement) == false) {
                            isMeetRequirement = false;
                            break;
                        }
                    }
                }
                if (isMeetRequirement) {
                    cellView.lockPanel.SetActive(false);
                    // When requirements are met, the upgradeable panel shows only if the player
                    // can pay the current costs. A decor that is met but unaffordable therefore
                    // shows neither the lock panel nor the upgradeable panel.
                    var hasCost = game.IsHaveEnough(decorData.GetCosts(game));
                    cellView.upgradeablePanel.SetActive(hasCost);
                } else {
                    cellView.lockPanel.SetActive(true);
                    cellView.upgradeablePanel.SetActive(false);
                }

                foreach (var go in cellView.purchasedInUsePanels) {
                    go.SetActive(false);
                }
                foreach (var go in cellView.purchasedNotInUsePanels) {
                    go.SetActive(false);
                }
                foreach (var go in cellView.notPurchasedPanels) {
                    go.SetActive(true);
                }
            } else {
                cellView.lockCanvasGroup.alpha = 1f;

                cellView.lockPanel.SetActive(false);
                cellView.upgradeablePanel.SetActive(false);
                // Unlocked branch: the decor counts as in use only when its template id equals the
                // slot's current decor id.
                var isInUse = (decorSlot?.curDecorId == decorData.templateId);
                foreach (var go in cellView.purchasedInUsePanels) {
                    go.SetActive(isInUse);
                }
                foreach (var go in cellView.purchasedNotInUsePanels) {
                    go.SetActive(!isInUse);
                }
                foreach (var go in cellView.notPurchasedPanels) {
                    go.SetActive(false);
                }
            }
        }
    }
}
