/*
 * Drives the HUD row of house category buttons: which button is highlighted, whether each category
 * is locked, and an alert or "new" badge per category. OnInitialize wires click handlers and
 * computes every lock and alert. After that, model and view events recompute only the categories
 * they can affect, and a four-per-second tick re-checks the Request alert. A click goes to
 * gameView.SetDisplayHouseCategory, and the highlight moves only when the resulting
 * category-changed view event comes back. Lock and alert updates look up the button for a category
 * and do nothing when no button has it.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.Util.Config;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    public static class HouseSwitchHudButtonExt
    {
        // ================================================================
        // COMPOSITION
        public static void OnInitialize(HouseGame game, HouseGameView gameView, HouseSwitchHudButton hudButton)
        {
            UIHouseCategoryButton[] houseButtons = hudButton.houseButtons;
            for (int i = 0; i < houseButtons.Length; i++)
            {
                UIHouseCategoryButton houseButton = houseButtons[i];
                // The selection follows the category the game view is currently displaying.
                bool isSelected = (houseButton.category == gameView.CurHouseCategory);
                houseButton.SetIsSelected(isSelected);
                // Clearing the delegate before adding stops a repeated OnInitialize from stacking
                // handlers. The lambda captures the loop-local houseButton, so each handler passes
                // its own button's category.
                houseButton.onClick = null;
                houseButton.onClick += () => OnHouseButtonClick(game, gameView, hudButton, houseButton.category);
            }

            // Both passes walk hudButton.uiData, not houseButtons; a category listed there without
            // a matching button is skipped.
            UpdateAllAlerts(game, gameView, hudButton);
            UpdateAllLocks(game, gameView, hudButton);
        }

        public static void OnUnload(HouseGame game, HouseGameView gameView, HouseSwitchHudButton hudButton)
        {
            foreach (UIHouseCategoryButton houseButton in hudButton.houseButtons)
            {
                houseButton.Unload();
            }
        }

        // ================================================================
        // TICK
        public static void OnUpdateFourFPS(HouseGame game, HouseGameView gameView, HouseSwitchHudButton hudButton)
        {
            // The Request alert is the only one polled on the tick; the other categories refresh
            // from the events below.
            UpdateAlert(game, gameView, hudButton, HouseCategory.Request);
        }

        // ================================================================
        // MODEL EVENTS
        public static void OnModelEventPlayerStatChanged(HouseGame game, HouseGameView gameView, HouseSwitchHudButton hudButton,
            ModelEventPlayerStatUpdatedData eventData)
        {
            // A change in guide progress can unlock categories, so every lock and every alert is
            // recomputed. Other stats are ignored.
            if (eventData.playerStat == PlayerStat.CompleteGuideId)
            {
                UpdateAllAlerts(game, gameView, hudButton);
                UpdateAllLocks(game, gameView, hudButton);
            }
        }

        public static void OnModelEventResourceUpdated(HouseGame game, HouseGameView gameView, HouseSwitchHudButton hudButton,
            ModelEventResourceUpdatedData eventData)
        {
            // Only these two resources refresh the House and Request alerts; changes to any other
            // resource are ignored here.
            if (eventData.specType == SpecType.Resource_SquishyKoi || eventData.specType == SpecType.Resource_TemperDicekeeper)
            {
                UpdateAlert(game, gameView, hudButton, HouseCategory.House);
                UpdateAlert(game, gameView, hudButton, HouseCategory.Request);
            }
        }

        public static void OnModelEventHouseDecorSeenUpdated(HouseGame game, HouseGameView gameView, HouseSwitchHudButton hudButton,
            ModelEventHouseDecorSeenUpdatedData eventData)
        {
            UpdateAlert(game, gameView, hudButton, HouseCategory.Ours);
        }

        public static void OnModelEventHouseOptionsChanged(HouseGame game, HouseGameView gameView, HouseSwitchHudButton hudButton,
            ModelEventHouseOptionsChangedData eventData)
        {
            // Pending house options turn on the House alert directly, and the Ours category's lock
            // and alert are refreshed along with it.
            UpdateAlert(game, gameView, hudButton, HouseCategory.House);
            UpdateAlert(game, gameView, hudButton, HouseCategory.Ours);
            UpdateLock(game, gameView, hudButton, HouseCategory.Ours);
        }

        public static void OnModelEventGuideCompleted(HouseGame game, HouseGameView gameView, HouseSwitchHudButton hudButton,
            ModelEventGuideCompletedData eventData)
        {
            UpdateAllAlerts(game, gameView, hudButton);
            UpdateAllLocks(game, gameView, hudButton);
        }

        public static void OnModelEventHouseDecorOwnedCountChanged(HouseGame game, HouseGameView gameView, HouseSwitchHudButton hudButton,
            ModelEventHouseDecorOwnedCountChangedData eventData)
        {
        }

        public static void OnModelEventHouseDecorInstanceCreated(HouseGame game, HouseGameView gameView, HouseSwitchHudButton hudButton,
            ModelEventHouseDecorInstanceCreatedData eventData)
        {
            // Only the category of the house that received the new decor instance is refreshed.
            UpdateAlert(game, gameView, hudButton, eventData.houseType.category);
        }

        // ================================================================
        // VIEW EVENTS
        public static void OnViewEventHouseDisplayCategoryChanged(HouseGame game, HouseGameView gameView, HouseSwitchHudButton hudButton,
            ViewEventHouseDisplayCategoryChangedData eventData)
        {
            // Toggle the highlight
            GetHouseButton(hudButton, eventData.newCategory).SetIsSelected(true);
            // The highlight follows the view's display category rather than the click, so a
            // category change made elsewhere also moves it.
            GetHouseButton(hudButton, eventData.oldCategory).SetIsSelected(false);
        }

        // ================================================================
        // UI EVENTS
        private static void OnHouseButtonClick(HouseGame game, HouseGameView gameView, HouseSwitchHudButton hudButton, HouseCategory category)
        {
            // Note that if houseManager.curHouse is already set to category then setting the category is a no-op
            // so we don't have to worry about duplicate event callback invokations
            gameView.SetDisplayHouseCategory(category);
        }

        // ================================================================
        // UI ACTIONS
        private static UIHouseCategoryButton GetHouseButton(HouseSwitchHudButton hudButton, HouseCategory category)
        {
            // Linear search in which the first button with a matching category wins; null when
            // none matches.
            foreach (UIHouseCategoryButton houseButton in hudButton.houseButtons)
            {
                if (houseButton.category == category)
                {
                    return houseButton;
                }
            }

            return null;
        }

        private static void UpdateAllAlerts(HouseGame game, HouseGameView gameView, HouseSwitchHudButton hudButton)
        {
            foreach (HouseSwitchHudButton.HouseSwitchData uiInfo in hudButton.uiData)
            {
                UpdateAlert(game, gameView, hudButton, uiInfo.category);
            }
        }

        private static void UpdateAlert(HouseGame game, HouseGameView gameView, HouseSwitchHudButton hudButton,
            HouseCategory category)
        {
            UIHouseCategoryButton houseButton = GetHouseButton(hudButton, category);
            if (houseButton == null)
            {
                return;
            }

            // With the live-ops flag on, the Request "new" badge takes precedence: when the
            // challenge is new, the alert badge is removed and the method stops. When the flag is
            // off, anchorNew is not touched at all. anchorNew may be null; anchorAlert is not
            // checked.
            if (category == HouseCategory.Request && ConfigUtilExt.IsMay2025_LiveOpsAlertNew())
            {
                bool isChallengeNew = ToHouseHudButtonExt.IsChallengeNew(game);
                houseButton.anchorNew?.AddOrRemoveChild(isChallengeNew);
                if (isChallengeNew)
                {
                    // If new, we don't need to also show a blue-alert that user can enter the house
                    houseButton.anchorAlert.AddOrRemoveChild(false);
                    return;
                }
            }

            // A locked category never shows an alert, whatever the per-category checks below would
            // say.
            bool isAlert = false;
            if (game.IsHouseCategoryUnlocked(category))
            {
                switch (category)
                {
                    case HouseCategory.House:
                    {
                        // Pending house options are enough to alert, with no decor check.
                        if (game.houseManager.houseOptions != null)
                        {
                            isAlert = true;
                            break;
                        }

                        // Without options, the alert depends on the request house. For example, if
                        // the template needs 3 of a decor and the house has 2, the decor is short
                        // and IsShowDecorPurchasableAlert decides. The first short decor that
                        // returns true ends the loop.
                        House curHouse = game.houseManager.GetHouse(HouseType.Request);
                        if (curHouse == null)
                        {
                            break;
                        }

                        HouseTemplate houseTemplate = HouseTemplate.GetById(curHouse.houseTemplateId);
                        foreach (var houseDecor in houseTemplate.decorCount)
                        {
                            string decorTemplateId = houseDecor.key;
                            int needCount = houseDecor.value;
                            if (curHouse.CountHouseDecor(decorTemplateId) < needCount)
                            {
                                isAlert = game.IsShowDecorPurchasableAlert(decorTemplateId);
                                if (isAlert)
                                {
                                    break;
                                }
                            }
                        }

                        break;
                    }
                    case HouseCategory.Ours:
                    {
                        // Ours needs its category unlocked and IsOurHouseUnlocked to be true
                        // before unseen decors can raise an alert.
                        if (!game.IsOurHouseUnlocked())
                        {
                            break;
                        }

                        isAlert = game.IsHaveUnseenDecors();
                        break;
                    }
                    case HouseCategory.Request:
                    {
                        isAlert = game.IsCanEnterOrVoteChallenge();
                        break;
                    }
                }
            }

            // The badge is added or removed on every call, so an alert that no longer applies is
            // cleared.
            houseButton.anchorAlert.AddOrRemoveChild(isAlert);
        }

        private static void UpdateAllLocks(HouseGame game, HouseGameView gameView, HouseSwitchHudButton hudButton)
        {
            foreach (HouseSwitchHudButton.HouseSwitchData uiInfo in hudButton.uiData)
            {
                UpdateLock(game, gameView, hudButton, uiInfo.category);
            }
        }

        private static void UpdateLock(HouseGame game, HouseGameView gameView, HouseSwitchHudButton hudButton,
            HouseCategory category)
        {
            UIHouseCategoryButton houseButton = GetHouseButton(hudButton, category);
            if (houseButton == null)
            {
                return;
            }

            bool isUnlocked = game.IsHouseCategoryUnlocked(category);
            // The lock shown is the inverse of the unlock check for that category.
            houseButton.SetIsLocked(!isUnlocked);
        }
    }
}
