/*
 * Adds instance shortcuts to the story, battle-pass, endless-offer and decor-series checks and to
 * the decor-series, endless-offer and neighbour views. Each hands this game to a static helper in
 * the AI or View namespace. Model code reaches view code here: the view openers take the
 * GardenGameView to open on, and the neighbour opener returns the view it opened.
 */
namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The garden's joins to the story, neighbour and offer statics (kept apart from the game's state).
    /// </summary>
    public partial class GardenGame
    {
        public bool IsHaveEnoughRemappedChapter(Loot.LootChest chapReq) => AI.StoryBeatAISubControllerExt.IsHaveEnoughRemappedChapter(this, chapReq);

        public bool IsBattlePassUnlocked() => AI.BattlePassGardenAISubControllerExt.IsBattlePassUnlocked(this);

        public bool IsEndlessOfferHasItemsLeft() => AI.EndlessOfferGardenAISubControllerExt.IsEndlessOfferHasItemsLeft(this);

        public int GetNextStepIndex() => AI.DecorSeriesOfferGardenAISubControllerExt.GetNextStepIndex(this);

        public void OpenDecorSeriesView(View.GardenGameView gameView) => View.DecorSeriesHudButtonExt.OpenDecorSeriesView(this, gameView);

        public void OpenEndlessOfferView(View.GardenGameView gameView) => View.EndlessOfferHudButtonExt.OpenEndlessOfferView(this, gameView);

        public View.NeighborInfoView OpenNeighborInfoView(View.GardenGameView gameView, Neighbor neighbor) => View.NeighborHudButtonExt.OpenNeighborInfoView(this, gameView, neighbor);
    }
}
