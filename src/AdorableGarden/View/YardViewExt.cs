/*
 * Maintains a yard view's decor slot views, keyed by decor slot id. Initialization creates one
 * view per slot id listed in the yard template. Each view is instantiated from its slot template's
 * prefab, parented to the yard view and placed at the placement point that the template names.
 * Post-initialization rescans the pathfinding graph named by the game view. A decor update
 * re-initializes the affected slot view in place and plays a reward sound.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Audio;
using Miraren.Util;

namespace Miraren.AdorableGarden.View
{
    ///
    /// Extension methods for YardView.
    ///
    public static class YardViewExt
    {
        ///
        /// Initiator for YardView.
        ///
        public static void OnInitialize(YardGame game, YardGameView gameView, YardView yardView)
        {
            // The dictionary is reused and cleared on repeat initialization, so the old entries
            // are dropped before new views are created. Add throws if the template lists the same
            // slot id twice.
            if (yardView.DecorSlotViews == null)
            {
                yardView.DecorSlotViews = new System.Collections.Generic.Dictionary<string, DecorSlotView>();
            }
            else
            {
                yardView.DecorSlotViews.Clear();
            }
            var yardTemplate = YardTemplate.GetById(game.yard.templateId);
            foreach (var decorSlotId in yardTemplate.decorSlotIds)
            {
                var decorSlotView = yardView.CreateDecorSlotView(decorSlotId);
                yardView.DecorSlotViews.Add(decorSlotId, decorSlotView);
            }
        }

        public static void OnPostInitialize(YardGame game, YardGameView gameView, YardView yardView)
        {
            // The graph is found by the name stored on the game view and scanned again after
            // initialization has created and placed the slot views.
            PathfindingUtil.GetGraphByName(gameView.astarPathGraphName).Scan();
        }

        public static DecorSlotView CreateDecorSlotView(YardGame game, YardGameView gameView, YardView yardView, string decorSlotId)
        {
            var decorSlotTemplate = DecorSlotTemplate.GetById(decorSlotId);
            var placementPt = yardView.GetPlacementPoint(decorSlotTemplate.placementId);

            var decorSlotView = decorSlotTemplate.viewPrefab.Instantiate<DecorSlotView>();
            decorSlotView.transform.SetParent(yardView.transform, false);
            // Each slot view receives the room view from the game view's RoomSubView and the
            // placement point converted to placement settings.
            decorSlotView.Initialize(game, gameView, gameView.GetSubView<RoomSubView>().GetRoomView(), decorSlotId, placementPt.ToPlacementSettings());

            return decorSlotView;
        }

        public static DecorSlotView UpdateDecorSlotView(YardGame game, YardGameView gameView, YardView yardView, string decorSlotId)
        {
            var decorSlotTemplate = DecorSlotTemplate.GetById(decorSlotId);

            var placementPt = yardView.GetPlacementPoint(decorSlotTemplate.placementId);
            // Reuses the view created during OnInitialize instead of instantiating a new one.
            // GetDecorSlotView returns null for an id that has no view.
            var decorSlotView = yardView.GetDecorSlotView(decorSlotId);
            decorSlotView.Initialize(game, gameView, gameView.GetSubView<RoomSubView>().GetRoomView(), decorSlotId, placementPt.ToPlacementSettings());

            return decorSlotView;
        }

        public static DecorSlotView GetDecorSlotView(YardGame game, YardGameView gameView, YardView yardView, string decorSlotId)
        {
            // Returns null when the dictionary has not been created yet or does not contain the
            // id.
            if (yardView.DecorSlotViews?.ContainsKey(decorSlotId) == true)
            {
                return yardView.DecorSlotViews[decorSlotId];
            }
            return null;
        }

        #region Event Handlers
        ///
        /// Event handler for when a decor is updated.
        ///
        public static void OnModelEventDecorUpdated(YardGame game, YardGameView gameView, YardView yardView, ModelEventDecorUpdatedData eventData)
        {
            // The slot view is re-initialized from the current templates before the reward sound
            // plays.
            UpdateDecorSlotView(game, gameView, yardView, eventData.decorSlotId);
            AudioUtil.PlaySound("SFX_RewardGain");
        }
        #endregion
    }
}
