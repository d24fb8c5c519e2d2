/*
 * Sets up one skin cell in the skin list: its info widget, the locked and unlocked panels, the
 * alert badge, a grayscale and half-alpha look while locked, and an equipped marker, all from the
 * skin's template id. The alert shows only when the owning staff exists and the skin can be
 * unlocked or upgraded.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class SkinManageCellViewController
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, SkinManageCellView view, SkinData skinData)
        {
            view.skinInfo.Initialize(game, gameView, skinData.templateId);
            bool isLocked = !game.skinsManager.IsSkinUnlocked(skinData.templateId);
            var isCanUnlock = game.IsCanUnlockSkin(skinData.templateId);
            var IsCanUpgrade = game.IsCanUpgradeSkin(skinData.templateId);
            // The locked panels are hidden whenever the alert shows, so an unlockable skin shows
            // its badge instead of the locked overlay.
            bool hasAlert = game.staffManager.Get(skinData.staffTemplateId) != null && (isCanUnlock || IsCanUpgrade);
            foreach (var panel in view.lockedPanels)
            {
                if (panel != null)
                    panel.SetActive(isLocked && !hasAlert);
            }
            view.anchorAlertSkin.AddOrRemoveChild(hasAlert);
            foreach (var panel in view.unlockedPanels)
            {
                if (panel != null)
                    panel.SetActive(!isLocked);
            }

            if (view.lockedGrayscale != null)
                view.lockedGrayscale.active = isLocked;
            if (view.lockedCanvasGroup != null)
                view.lockedCanvasGroup.alpha = isLocked ? 0.5f : 1f;

            var staffModel = game.staffManager.Get(skinData.staffTemplateId);
            // If the staff is not owned, staffModel is null and the comparison is false, so the
            // equipped marker stays off.
            bool isEquipped = staffModel?.skinId == skinData.templateId;
            if (view.equippedPanel != null)
                view.equippedPanel.SetActive(isEquipped);
        }
    }
}
