/*
 * Fills a decor slot selection view with its alternative loot choices and connects each choice
 * view to this screen. A choice's preview request is re-raised as a yard-wide preview event tagged
 * with this slot. Picking a choice closes the view first and then announces the slot, choice,
 * choice index and cost index. The view's open and close also switch the heads-up display.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using Miraren.AdorableGarden.Template;
using Miraren.Audio;
using Miraren.Localize;
using Miraren.Util;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Miraren.AdorableGarden.View
{
    public static class DecorSlotSelectViewExt
    {
        public static void Initialize(YardGame game, YardGameView gameView, DecorSlotSelectView selectView, string decorSlotId, LootChoice[] secondaryChoices)
        {
            // The loop indexes lootChoiceViews by choice position, so the view needs at least as
            // many choice views as there are choices.
            int choiceCount = secondaryChoices.Length;

            for(int i = 0; i < choiceCount; ++i)
            {
                var choiceView = selectView.lootChoiceViews[i];
                choiceView.Initialize(game, gameView, secondaryChoices[i], i);
                // Clearing the delegates before adding a handler keeps a re-initialized choice
                // view from firing handlers left over from an earlier setup.
                choiceView.onPreviewRequested = null;
                choiceView.onPreviewRequested += (decorId) => OnPreviewRequested(gameView, selectView, decorId);

                // The choice is copied into a local inside the loop body, so each lambda captures
                // its own choice. The index, by contrast, arrives as an argument of the callback.
                var lootChoice = secondaryChoices[i];
                choiceView.onSelected          = null;
                choiceView.onSelected          += (index, costIndex) => OnChoiceSelected(game, gameView, selectView, decorSlotId, lootChoice, index, costIndex);
            }

            // Initial preview is always the first choice.
            string initialPreviewDecorId = secondaryChoices[0].GetRewardByType(SpecType.DECOR).dropType;
            // This reads secondaryChoices[0], so the array needs at least one entry. The
            // announcement goes out as the same event a click would raise, so slot and choice
            // views update the same way.
            gameView.ViewEventDecorPreviewRequested?.Invoke(EventDataPool.instance.GetViewEventDecorPreviewRequestedData(selectView.DecorSlotId, initialPreviewDecorId));
        }

        public static void OnOpen(YardGame game, YardGameView gameView, DecorSlotSelectView selectView)
        {
            gameView.SetHeadsUpDisplay("DecorSlotSelectView");
        }

        public static void OnClose(YardGame game, YardGameView gameView, DecorSlotSelectView selectView)
        {
            // The close call passes true for the same key where the open call passes nothing, so
            // the two calls act as a pair.
            gameView.SetHeadsUpDisplay("DecorSlotSelectView", true);
        }

        private static void OnPreviewRequested(YardGameView gameView, DecorSlotSelectView selectView, string decorId)
        {
            gameView.ViewEventDecorPreviewRequested?.Invoke(EventDataPool.instance.GetViewEventDecorPreviewRequestedData(selectView.DecorSlotId, decorId));
        }

        private static void OnChoiceSelected(YardGame game, YardGameView gameView, DecorSlotSelectView selectView, string decorSlotId, LootChoice secondaryChoice, int choiceIndex, int costIndex)
        {
            // Closing comes before the selection event is raised.
            selectView.RequestClose();
            gameView.ViewEventDecorSlotChoiceSelected?.Invoke(EventDataPool.instance.GetViewEventDecorSlotChoiceSelectedData(decorSlotId, secondaryChoice, choiceIndex, costIndex));
        }
    }
}
