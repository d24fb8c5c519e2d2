using Miraren.TravellersCafe.EventsData;

namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// The AI's part of the treasure hunt: it makes the player's maps.
    /// </summary>
    public partial class TreasureHuntSubController : CoreGameAISubController
    {
        /// <summary>
        /// Replaces the current map with a newly generated one and tells the view.
        /// </summary>
        public void GenerateTreasureHuntMap()
        {
            var game = context.game;
            game.treasureHuntManager.treasureHuntMap = TreasureHuntMapGenerator.GenerateNewMap(game);
            game.ModelEventTreasureHuntMapUpdated?.Invoke(EventDataPool.instance.GetModelEventTreasureHuntMapUpdatedData(game.treasureHuntManager.treasureHuntMap));
        }
    }
}
