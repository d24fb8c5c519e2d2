/*
 * On each served guest, advances GuestServed quests, and also GuestSpecialServed quests when the
 * guest's template is exactly SpecialUnitData. For a new guest with a non-negative guest index, it
 * unlocks the guest and runs a ceremony coroutine. The ceremony plays the unlock dialog, then
 * shows a guest info overlay, then runs any custom follow-up sequence, all while the AI is paused
 * and tutorials are locked.
 */
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using System.Collections;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData {
    public class ModelEventGuestServedAIHandler : ModelEventAIHandler {
        protected override void ExecuteInternal(GameLogicContext context, EventData eventData) {
            ModelEventGuestServedData serveData = eventData as ModelEventGuestServedData;
            var unit = serveData.unit;

            foreach (var quest in context.game.questManager.quests) {
                if (quest.questType == QuestType.GuestServed || 
                    (quest.questType == QuestType.GuestSpecialServed && IsSpecialGuest(unit))) {
                    context.game.ProgressQuest(quest.questType, 1);
                }
            }

            // Only a guest served for the first time goes on to the unlock, and templates with a
            // negative guestIndex are skipped.
            if (!serveData.isNew)
                return;

            var unitData = UnitData.GetUnitById(unit.templateId);
            if (unitData.guestIndex < 0)
                return;

            context.game.guestsManager.UnlockGuest(serveData.unit.templateId);
            context.view.StartCoroutine(HandleNewUnlockSequence(context, serveData));
        }

        /// <summary>
        /// Waits until no overlay is in front and no tutorial lock is held, then takes the pause
        /// and tutorial locks under one key. Both are released in reverse order at the end, so
        /// every step in between must finish before the game unpauses.
        /// </summary>
        IEnumerator HandleNewUnlockSequence(GameLogicContext context, ModelEventGuestServedData eventData) {
            while (UIOverlayController.instance.GetFrontOverlay() != null) {
                yield return null;
            }

            while (context.ai.tutorialAI.IsHaveTutorialLock()) {
                yield return null;
            }

            context.ai.IncPauseLock("NewGuestCeremony");
            context.ai.tutorialAI.IncTutorialLock("NewGuestCeremony");

            // The unlock dialog and the custom after-unlock sequence are both optional; a guest
            // with no dialog data goes straight to the info overlay.
            var dialogData = GuestDialogData.GetDataByGuestId(eventData.unit.templateId);
            if (dialogData != null) {
                var unlockDialogSequence = dialogData.GetUnlockDialogSequence();
                if (unlockDialogSequence != null) {
                    var tutorialView = context.view.GetSubView<TutorialSubView>();
                    TutorialSubViewController.StartInputLock();
                    yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, unlockDialogSequence);
                    TutorialSubViewController.EndInputLock();
                }
            }

            var guestInfoView = UIOverlayController.instance.CreateOverlay<GuestInfoView>(GetGuestInfoPrefab());
            if (guestInfoView != null) {
                guestInfoView.Initialize(context.game, context.view, eventData.unit.templateId);
                guestInfoView.Open();

                // Waits until some overlay is in front before polling isOpen, then waits until the
                // guest info view closes.
                while (UIOverlayController.instance.GetFrontOverlay() == null) {
                    yield return null;
                }
                while (guestInfoView.isOpen) {
                    yield return null;
                }
            }

            if (dialogData != null) {
                yield return dialogData.GetCustomSequenceAfterUnlockDialog();
            }

            context.ai.tutorialAI.DecTutorialLock("NewGuestCeremony");
            context.ai.DecPauseLock("NewGuestCeremony");
        }

        private SkyAssetPrefab GetGuestInfoPrefab() {
            return new SkyAssetPrefab(AssetLoadType.RESOURCE, "shared/guestmanage/prefabs", "GuestInfoView_NewGuest");
        }

        /// <summary>
        /// Compares the exact type, so subclasses of SpecialUnitData do not count as special.
        /// </summary>
        private bool IsSpecialGuest(Unit unit) {
            return UnitData.GetUnitById(unit.templateId).GetType() == typeof(SpecialUnitData);
        }
    }
}
