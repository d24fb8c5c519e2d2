/*
 * Fills a reward selection panel that follows a transform, with one LootChoiceView per choice.
 * Free choices come from one pool and paid ones from another. Each view reports its pick through
 * onSelected; the handler closes the panel and sends a view event with the unit instance ID and
 * the chosen index, and the cost index is dropped.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    public static class MamaBearRewardSelectViewExt
    {
        /** Constructor, invoke in OnInitialize once and only once */
        public static void Initialize(
            CoreGame game
            , CoreGameView gameView
            , MamaBearRewardSelectView selectView
            , long unitInstanceId
            , UnityEngine.Transform followTarget
            , LootChoice[] choice
        )
        {
            selectView.panelFollow.SetTarget(followTarget);

            // Both pools are emptied first so that views from a previous call are not left beside
            // the new ones.
            selectView.freeViewPool.ReleaseAll();
            selectView.costViewPool.ReleaseAll();
            int choiceCount = choice.Length;
            for (int i = 0; i < choiceCount; i++)
            {
                LootChoiceView choiceView = null;
                if (choice[i].GetCostCount() <= 0)
                {
                    choiceView = selectView.freeViewPool.Get<LootChoiceView>();
                }
                else
                {
                    choiceView = selectView.costViewPool.Get<LootChoiceView>();
                }
                // The loop index i is passed as the choice index, so the index in the selected
                // event is the choice's position in the array.
                choiceView.Initialize(game, gameView, choice[i], i);
                choiceView.onSelected -= (index, costIndex) => { OnChoiceSelected(game, gameView, selectView, index); };
                choiceView.onSelected += (index, costIndex) => { OnChoiceSelected(game, gameView, selectView, index); };
            }
        }

        #region User Event

        static void OnChoiceSelected(CoreGame game, CoreGameView gameView, MamaBearRewardSelectView selectView, int choiceIndex)
        {
            selectView.RequestClose();
            // The panel is closed before the event is raised. The unit ID is read from the view's
            // UnitInstanceId.
            gameView.ViewEventMamaBearRewardSelected?.Invoke(EventDataPool.instance.GetViewEventMamaBearRewardSelectedData(selectView.UnitInstanceId, choiceIndex));
        }

        #endregion
    }
}
