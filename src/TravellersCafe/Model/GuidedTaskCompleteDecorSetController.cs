/*
 * Tracks a guided task whose goal is to unlock every decor in one decor set, and guides the player
 * toward the next decor to build. OnUpdate10FPS counts how many set items are already unlocked and
 * reports that count as the task's progress. A small single-entry cache keeps the set's item list
 * between updates. SetIcon and HandleGoTo both ask GetNextDecorToBuild for a target. It prefers
 * the cheapest acorn-priced decor the player can already buy, and otherwise takes the decor with
 * the lowest star unlock cost. GetDescription builds a short or long localized text from the set
 * name, adding the room name in the long form.
 */
using System.Collections;
using I2.Loc;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using Miraren.Util;
using UnityEngine;

namespace Miraren.TravellersCafe.Model
{
    public class GuidedTaskCompleteDecorSetController : GuidedTaskController
    {
        /// <summary>
        /// Single-entry cache shared by every OnUpdate10FPS call on this instance: the set id and
        /// the item array last loaded for it.
        /// </summary>
        private string cachedDecorSetId;
        private DecorSetItem[] cachedDecorSetItem;

        public override void OnUpdate10FPS(GuidedTask guidedTask, GameLogicContext context)
        {
            // A completed task keeps its final state, so progress is not recounted or overwritten.
            if (IsComplete(guidedTask, context.game))
                return;

            var guidedTaskTarget = (GuidedTaskCompleteDecorSet)guidedTask;
            DecorSetItem[] decorSetItems = GetDecorSetItem(guidedTaskTarget.decorSetId);
            int progress = 0;
            foreach (var decorSetItem in decorSetItems)
            {
                // A missing slot gives null, and comparing with true counts that item as not
                // unlocked.
                bool isUnlocked = context.game.GetDecorSlot(decorSetItem.decorSlotId)?.IsUnlocked(decorSetItem.decorId) == true;
                if (isUnlocked)
                    progress++;
            }

            // The progress value is a plain count of unlocked items; for example, 3 of 5 items
            // unlocked reports 3.
            context.game.UpdateGuidedTaskProgress(progress);
        }

        private DecorSetItem[] GetDecorSetItem(string decorSetId)
        {
            // The cache is reloaded only when the set id changes. Asking for a different id
            // replaces the one stored entry, and callers get the cached array itself.
            if (cachedDecorSetId != decorSetId)
            {
                cachedDecorSetId = decorSetId;
                DecorSetData decorSetData = DecorSetData.GetDecorSetDataById(decorSetId);
                cachedDecorSetItem = decorSetData.GetDecorSetItems();
            }
            return cachedDecorSetItem;
        }

        public override StringParamLoc GetDescription(CoreGame game, GuidedTask guidedTask, bool isShortDesc = false)
        {
            var thisTask = (GuidedTaskCompleteDecorSet)guidedTask;
            DecorSetData decorSetData = DecorSetData.GetDecorSetDataById(thisTask.decorSetId);
            RoomData roomData = RoomData.GetRoomByTemplateId(decorSetData.roomId);
            // The short form leaves out the room name, so roomData is only used in the long form.
            if (isShortDesc)
            {
                return new StringParamLoc(ScriptLocalization.GuidedTask.CompleteDecorSetShort, decorSetData.name.ToRichTextColor(DescSpecialColor));
            }
            else
            {
                return new StringParamLoc(ScriptLocalization.GuidedTask.CompleteDecorSet, decorSetData.name.ToRichTextColor(DescSpecialColor), roomData.name);
            }
        }

        public override void SetIcon(CoreGame game, CoreGameView gameView, GuidedTask guidedTask, UIAnchor anchor, SkyAssetPrefab iconPrefab = null)
        {
            var thisTask = (GuidedTaskCompleteDecorSet)guidedTask;
            DecorSetData decorSetData = DecorSetData.GetDecorSetDataById(thisTask.decorSetId);
            GetNextDecorToBuild(game, decorSetData, out string nextDecorSlotId, out string nextDecorId);
            DecorData decorData = DecorData.GetDecorById(nextDecorId);
            // When no next decor resolves to data, the icon falls back to a fixed landmark slot of
            // the set's room.
            if (decorData == null)
            {
                // If it's camp or cafe, check if the certain decorSlot is exist, use that as a thumbnail instead
                CoreGameSettings coreGameSettings = CoreGameSettings.GetSettings();
                // Reset so that a room not listed below leaves the slot empty and the lookup is
                // skipped.
                nextDecorSlotId = null;
                if (decorSetData.roomId == coreGameSettings.cafeRoomId)
                    nextDecorSlotId = coreGameSettings.cafeTruckDecorSlotId;
                else if (decorSetData.roomId == coreGameSettings.bakeryRoomId)
                    nextDecorSlotId = coreGameSettings.bakeryOvenDecorSlotId;
                else if (decorSetData.roomId == coreGameSettings.campRoomId)
                    nextDecorSlotId = coreGameSettings.campTent1DecorSlotId;
                else if (decorSetData.roomId == coreGameSettings.sanctuaryRoomId)
                    nextDecorSlotId = coreGameSettings.sanctuaryBarnDecorSlotId;

                if (!string.IsNullOrEmpty(nextDecorSlotId))
                {
                    var decorSetItems = decorSetData.GetDecorSetItems();
                    foreach (DecorSetItem decorSetItem in decorSetItems)
                    {
                        // The first set item placed in that slot supplies the thumbnail.
                        if (decorSetItem.decorSlotId == nextDecorSlotId)
                        {
                            decorData = DecorData.GetDecorById(decorSetItem.decorId);
                            break;
                        }
                    }
                }
            }

            // If neither path found a decor, no thumbnail is added to the anchor.
            if (decorData != null)
            {
                anchor.SetPrefab(decorData.decorThumbnailPrefab);
                anchor.AddChild();
            }
        }

        public override bool IsSupportInfoButton(GuidedTask guidedTask)
        {
            return false;
        }

        public override void OnInfoButtonClick(CoreGame game, CoreGameView gameView, GuidedTask guidedTask)
        {
            // Opens the decor set overlay using the prefab taken from the current AB test data,
            // after the base handling runs.
            base.OnInfoButtonClick(game, gameView, guidedTask);
            var thisTask = (GuidedTaskCompleteDecorSet)guidedTask;
            SkyAssetPrefab overlayPrefab = MonoBehaviourSingleton<ABTestManager>.instance.GetData().decorSetOverlayPrefab;
            var overlay = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<DecorSetOverlay>(overlayPrefab);
            overlay.Initialize(game, gameView, null, thisTask.decorSetId);
            overlay.Open();
        }

        protected override IEnumerator HandleGoTo(CoreGame game, CoreGameView gameView, GuidedTask guidedTask)
        {
            var thisTask = (GuidedTaskCompleteDecorSet)guidedTask;
            DecorSetData decorSetData = DecorSetData.GetDecorSetDataById(thisTask.decorSetId);
            // Both ids can be null when every set item is already unlocked or none is for the
            // player.
            GetNextDecorToBuild(game, decorSetData, out string nextDecorSlotId, out string nextDecorId);
            yield return GuidedTaskBuildDecorController.HandleGuideToDecor(game, gameView, nextDecorSlotId, nextDecorId);
        }

        /// <summary>
        /// Picks a target in two tiers. Example: A is affordable with requirements met at 500
        /// acorns; B is 200 acorns with requirements unmet and 10 stars; C has unmet requirements
        /// and 5 stars. The result is A, because only met-requirement decor compete on acorns. If
        /// no decor met its requirements, the result would be C, with the lowest star cost.
        /// </summary>
        private void GetNextDecorToBuild(CoreGame game, DecorSetData decorSetData, out string targetDecorSlotId, out string targetDecorId)
        {
            DecorSetItem[] decorSetItems = decorSetData.GetDecorSetItems();

            // Get the closest & affordable decor
            long acornCostMin = long.MaxValue;
            string acornDecorId = null;
            string acornDecorSlotId = null;

            // If cannot find anything, at least get the closest unlock cost decor
            long unlockCostMin = long.MaxValue;
            string unlockCostDecorId = null;
            string unlockCostDecorSlotId = null;

            foreach (var decorSetItem in decorSetItems)
            {
                // Already unlocked items are never chosen.
                if (game.IsDecorUnlocked(decorSetItem.decorId))
                    continue;

                DecorData checkDecorData = DecorData.GetDecorById(decorSetItem.decorId);
                
                if (!checkDecorData.isForPlayer)
                    continue; // Skip hero decor because can't get acorn

                // Get requirements first
                bool isRequirementsMet = game.IsUnlockRequirementsMet(checkDecorData.requirements);
                // Then check if it's achievable
                if (isRequirementsMet)
                {
                    long acornCost = checkDecorData.GetAcornCost(game);

                    // Strict less-than means that on a tie, the earlier item in set order is kept.
                    if (acornCost < acornCostMin)
                    {
                        acornCostMin = acornCost;
                        acornDecorId = checkDecorData.templateId;
                        acornDecorSlotId = decorSetItem.decorSlotId;
                    }
                }

                // Also track the lowest unlock star cost as a fallback
                long unlockStarCost = checkDecorData.GetDecorUnlockStarsRequired();
                // The star fallback considers every locked player decor, including ones whose
                // requirements are met.
                if (unlockStarCost < unlockCostMin)
                {
                    unlockCostMin = unlockStarCost;
                    unlockCostDecorId = checkDecorData.templateId;
                    unlockCostDecorSlotId = decorSetItem.decorSlotId;
                }
            }

            // The acorn choice wins whenever at least one candidate met its requirements.
            if (!string.IsNullOrEmpty(acornDecorId))
            {
                targetDecorSlotId = acornDecorSlotId;
                targetDecorId = acornDecorId;
                return;
            }

            // Both outputs stay null if no locked player decor remains.
            targetDecorSlotId = unlockCostDecorSlotId;
            targetDecorId = unlockCostDecorId;
        }

        protected override void HandleStopGoto(CoreGame game, CoreGameView gameView, GuidedTask guidedTask)
        {
            // Stopping the go-to removes the tutorial arrows that the guide put on screen.
            var tutorialSubView = gameView.GetSubView<TutorialSubView>();
            TutorialSubViewController.StopArrows(tutorialSubView);
        }
    }
}
