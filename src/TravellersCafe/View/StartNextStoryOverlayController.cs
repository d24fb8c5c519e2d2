/*
 * Fills the start-next-story overlay for a story id: its icon, title, reward chests and
 * requirement line. It then shows either the in-progress panel or the completed icon with the
 * start button. The requirement is picked the same way as on the next-story button: the first
 * unmet one, or the first one when all are met. InitializeIcon, shared with that button, tries
 * requirements of decor or staff type, then the special guest, then the story's decor slot, and
 * logs an error when none fits. Unload releases the pooled reward anchors and clears the start
 * callback; the start button invokes that callback and closes the overlay.
 */
using Miraren.Loot;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.UI.MetaUI;
using Miraren;

namespace Miraren.TravellersCafe.View
{
    public static class StartNextStoryOverlayController
    {
        /// <summary>
        /// Handle the overlay initialize event
        /// </summary>
        public static void OnInitialize(CoreGame game, CoreGameView gameView, StartNextStoryOverlay overlay, string storyId)
        {
            // This lookup is not null-checked, so storyId must name an existing story.
            var storyData = StoryData.GetStoryById(storyId);

            // Display Icon
            InitializeIcon(game, gameView, overlay.anchorIcon, storyData);

            // The story title
            overlay.storyTitleText.SetText(storyData.title);

            // Reward items to unlock story
            if (storyData.rewards?.Length > 0)
            {
                var i = 0;
                // The pool hands back exactly as many anchors as there are rewards and releases
                // the rest, so i stays in step with the rewards array.
                var rewardAnchors = overlay.rewardPool.GetAndReleaseRemaining<UIAnchor>(storyData.rewards.Length);
                foreach (var rewardAnchor in rewardAnchors)
                {
                    var uiChest = rewardAnchor.AddOrGetChild<UIChest>();
                    uiChest.Initialize(game, gameView, storyData.rewards[i]);
                    i++;
                }
            }

            // Story chapter unlock condition panel
            // Get and display the unmet requirement
            LootData.Chest requirement = null;
            // The flag stays true unless an unmet requirement is found; an empty list leaves it
            // true with no action text set.
            var isOverlayInProgress = true;

            var unlockReqs = storyData.unlockReq;
            foreach (var item in unlockReqs)
            {
                var isRequirementFulfilled = game.IsUnlockRequirementMet(item);
                if (requirement == null || !isRequirementFulfilled)
                {
                    requirement = item;

                    if (!isRequirementFulfilled)
                    {
                        isOverlayInProgress = false;
                        break;
                    }
                }
            }

            if (requirement != null)
            {
                overlay.actionText.SetText(ChestExt.GetCompleteRequirementString(game, requirement, new UnityEngine.Color(0.65f, 1.00f, 0.47f)));
            }

            // Display
            overlay.inProgressPanel.SetActive(!isOverlayInProgress);
            // The completed icon and the start button share the flag, and the in-progress panel
            // gets its inverse.
            overlay.completedIcon.SetActive(isOverlayInProgress);
            overlay.startButton.gameObject.SetActive(isOverlayInProgress);
        }

        /// <summary>
        /// Handle the overlay unload event
        /// </summary>
        public static void OnUnload(CoreGame game, CoreGameView gameView, StartNextStoryOverlay overlay)
        {
            overlay.rewardPool.ReleaseAll();
            // Clearing the callback means a later open must set the start action again.
            overlay.onStartStory = null;
        }

        /// <summary>
        /// Handle the start story button onclick event
        /// </summary>
        public static void OnStartButtonClick(CoreGame game, CoreGameView gameView, StartNextStoryOverlay overlay, string storyId)
        {
            // The callback runs before Close.
            overlay.onStartStory?.Invoke();
            overlay.Close();
        }

        /// <summary>
        /// Initialize the Icon
        /// </summary>
        public static void InitializeIcon(CoreGame game, CoreGameView gameView, UIAnchor anchorIcon, StoryData storyData, SkyAssetPrefab iconPrefab = null)
        {
            // A null anchor is ignored, which lets callers pass an anchor found by path without
            // checking it.
            if (anchorIcon == null)
                return;

            // The first decor or staff requirement whose id resolves decides the icon; one that
            // does not resolve is skipped and the loop continues.
            foreach (var req in storyData.unlockReq)
            {
                if (req.specType == SpecType.Decor)
                {
                    var decorData = DecorData.GetDecorById(req.dropType);
                    if (decorData != null)
                    {
                        anchorIcon.SetPrefab(decorData.decorThumbnailPrefab);
                        anchorIcon.AddChild();
                        return;
                    }
                }
                else if (req.specType == SpecType.Staff)
                {
                    var staffUnitData = UnitData.GetUnitById(req.dropType) as StaffUnitData;
                    if (staffUnitData != null)
                    {
                        // A supplied iconPrefab overrides the default portrait prefab from the A/B
                        // test data.
                        anchorIcon.SetPrefab(iconPrefab ?? ABTestManager.instance.GetData().unitPortraitPrefab);
                        anchorIcon.AddOrGetChild<SkyAssetSpriteRenderer>().SetAndUpdateSprite(staffUnitData.portraitSprite);
                        return;
                    }
                }
            }

            // A special guest takes precedence over the decor slot; an unknown guest id logs an
            // error and returns without trying the slot.
            if (!string.IsNullOrEmpty(storyData.specialGuestId))
            {
                var specialGuestData = UnitData.GetUnitById(storyData.specialGuestId);
                if (specialGuestData != null)
                {
                    anchorIcon.SetPrefab(iconPrefab ?? ABTestManager.instance.GetData().unitPortraitPrefab);
                    anchorIcon.AddOrGetChild<SkyAssetSpriteRenderer>().SetAndUpdateSprite(specialGuestData.portraitSprite);
                    return;
                }

                SkyDebug.LogError($"[StartNextStoryOverlayController].InitializeIcon: Invalid specialGuestId ({storyData.specialGuestId})");
                return;
            }
            else if (!string.IsNullOrEmpty(storyData.decorSlotId))
            {
                // No unlock requirement for Decor
                // Find the valid decor from the DecorSlot
                var decorSlot = game.GetDecorSlot(storyData.decorSlotId);

                DecorData decor = null;
                // An empty slot falls back to the first decor template listed in the slot's data.
                if (decorSlot.curDecorId == null)
                {
                    decor = DecorData.GetDecorById(DecorSlotData.GetDecorSlotByTemplateId(storyData.decorSlotId).decorTemplateIds[0]);
                }
                else
                {
                    decor = DecorData.GetDecorById(decorSlot.curDecorId);
                }

                if (decor != null)
                {
                    anchorIcon.SetPrefab(decor.decorThumbnailPrefab);
                    anchorIcon.AddChild();
                    return;
                }

                SkyDebug.LogError($"[StartNextStoryOverlayController].InitializeIcon: Invalid decorSlotId ({storyData.decorSlotId}");
                return;
            }

            // Reached only when the story has neither a guest id nor a slot id and no requirement
            // gave an icon.
            SkyDebug.LogError($"[StartNextStoryOverlayController].InitializeIcon: No valid unit or slot for icon display");
        }
    }

}
