/*
 * Keeps a cafe-object button for starting the next story in step with that story's unlock
 * requirements. OnInitialize binds the button to its cafe object view and story id and does a
 * first refresh; the 10 FPS update repeats the refresh. Each refresh picks the requirement to
 * display and shows its progress with a resource icon or a lock icon. It switches between the
 * completed and incomplete panels and raises onProgressUpdated only when the requirement, the
 * progress or the completion changed. Buttons outside the current room are left as they are.
 */
using Miraren.Loot;
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.View
{
    public static class StartNextStoryButtonController
    {
        /// <summary>
        /// Handle the initialization event from CafeObjectView
        /// </summary>
        public static void OnInitialize(CoreGame game, CoreGameView gameView, CafeObjectView cafeObjectView, StartNextStoryButton iconButton, string storyId)
        {
            iconButton.Initialize(cafeObjectView);

            var storyData = StoryData.GetStoryById(storyId);
            if (storyData == null)
            {
                // For an unknown story the error is logged, the story id is not stored and no
                // refresh runs.
                SkyDebug.LogError($"[StartNextStoryButtonController].OnInitialize: StoryData not found for id [{storyId}]");
                return;
            }

            iconButton.StoryId = storyId;

            UpdateRequirementStatus(game, gameView, iconButton);
        }

        /// <summary>
        /// Handle the update event from CafeObjectView
        /// </summary>
        public static void OnUpdate10FPS(CoreGame game, CoreGameView gameView, StartNextStoryButton iconButton)
        {
            UpdateRequirementStatus(game, gameView, iconButton);
        }

        private static void UpdateRequirementStatus(CoreGame game, CoreGameView gameView, StartNextStoryButton iconButton)
        {
            // Only update status of the current room
            if (iconButton.ParentView?.ParentRoomView?.Room?.templateId != game.CurRoomId)
                return;

            // The story is looked up again on every refresh from the stored id.
            var storyData = StoryData.GetStoryById(iconButton.StoryId);
            if (storyData == null)
                return;

            // Refresh the display requirement
            var requirement = GetDisplayRequirement(game, gameView, iconButton);

            // Icon setup below runs only when this differs from the requirement stored on the
            // button.
            var isRequirementChanged = (requirement != iconButton.StoryReq);
            var isRequirementFulfilled = game.IsUnlockRequirementMet(requirement);

            if (isRequirementChanged)
                iconButton.StoryReq = requirement;

            // Progress numbers and icons are set only while the displayed requirement is unmet.
            if (requirement != null && !isRequirementFulfilled)
            {
                #region Setup the progress and icon

                long target = 0;
                long value = 0;

                // Resource and Perk
                if (requirement.specType.IsResource() ||
                    requirement.specType.IsPerk())
                {
                    // Icons are rebuilt only when the requirement changes, while the progress
                    // value is recomputed on every tick.
                    if (isRequirementChanged)
                    {
                        // Display resource icon
                        iconButton.requiredResourceIcon.gameObject.SetActive(true);
                        iconButton.requiredResourceIcon.Initialize(game, gameView, requirement);

                        // Hide lock icon
                        iconButton.requiredLockIcon.SetActive(false);
                    }

                    // Perk has no any resource count
                    SkyNum curCount = game.CountPerkValue(requirement.specType);
                    // The value adds the perk count and the resource count for the type; StoryReq
                    // equals requirement at this point. Example: perk 2 plus resource 5 shows 7 of
                    // dropCount.
                    value = curCount.RoundToLong() + game.GetResourceCount(iconButton.StoryReq.specType);

                    target = requirement.dropCount.RoundToLong();
                }
                // Others
                else
                {
                    if (isRequirementChanged)
                    {
                        // Hide resource icon
                        iconButton.requiredResourceIcon.gameObject.SetActive(false);

                        // Display lock icon
                        iconButton.requiredLockIcon.SetActive(true);
                    }

                    // Inside this branch the requirement is unmet, so other kinds always show 0 of
                    // 1.
                    value = isRequirementFulfilled ? 1 : 0;
                    target = 1;
                }

                #endregion

                #region Check if progress had changed

                // If the progress values is yet updated, force update it
                if (isRequirementChanged == false &&
                    value != iconButton.CurProgress)
                {
                    // A moved progress number also counts as a change so that listeners are
                    // notified; CurProgress is only stored on this path.
                    isRequirementChanged = true;
                    iconButton.CurProgress = value;
                }

                #endregion

                iconButton.progressText.SetMultiValue(0, value);
                iconButton.progressText.SetMultiValue(1, target);
            }

            // The portrait in the completed panel is built when the panel turns on and unloaded
            // when it turns off, judged from the panel's current active state.
            if (iconButton.completedPanel.activeSelf != isRequirementFulfilled)
            {
                isRequirementChanged = true;

                var anchorIcon = iconButton.completedPanel.transform.Find("PortraitPanel/Container/Mask/AnchorIcon").GetComponent<UIAnchor>();
                if (isRequirementFulfilled)
                    StartNextStoryOverlayController.InitializeIcon(game, gameView, anchorIcon, storyData);
                else
                    anchorIcon.Unload();
            }

            iconButton.completedPanel.SetActive(isRequirementFulfilled);
            iconButton.incompletePanel.SetActive(!isRequirementFulfilled);

            // A single notification covers the requirement, progress and panel changes of one
            // refresh.
            if (isRequirementChanged)
                iconButton.onProgressUpdated?.Invoke();
        }

        /// <summary>
        /// Get display unlock requirement
        /// 1.	If any unlockReq exists
        ///     a)	Open the in-progress unlock panel, link to the first unlockReq
        /// 2.	If all unlockReqs are met, Open the completed unlock panel
        /// </summary>
        private static LootData.Chest GetDisplayRequirement(CoreGame game, CoreGameView gameView, StartNextStoryButton iconButton)
        {
            // Returns null for an unknown story or an empty requirement list.
            var storyData = StoryData.GetStoryById(iconButton.StoryId);
            if (storyData == null)
                return null;

            LootData.Chest unlockReq = null;
            var unlockReqs = storyData.unlockReq;
            foreach (var item in unlockReqs)
            {
                var isRequirementFulfilled = game.IsUnlockRequirementMet(item);
                // Only the first requirement is taken regardless of state, and later ones replace
                // it only when unmet. Example: [met, unmet, unmet] returns the second; [met, met]
                // returns the first.
                if (unlockReq == null || !isRequirementFulfilled)
                {
                    unlockReq = item;

                    if (!isRequirementFulfilled)
                        break;
                }
            }

            return unlockReq;
        }
    }

}
