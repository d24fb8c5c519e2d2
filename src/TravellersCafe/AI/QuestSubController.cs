namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// The AI's part of the daily quests: four times a second it renews the quest set once the day has turned.
    /// </summary>
    public class QuestSubController : CoreGameAISubController
    {
        public override void OnUpdateFourFPS() => QuestSubControllerExtension.OnUpdateFourFPS(this, context);
    }
}
