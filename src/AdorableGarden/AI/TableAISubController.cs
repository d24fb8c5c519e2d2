namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Table unlocks.
    /// </summary>
    public class TableAISubController : AISubController
    {
        public void ConsumeCostAndUnlockTable(int tableSetIndex) => TableAISubControllerExt.ConsumeCostAndUnlockTable(this, (GameLogicContext)context, tableSetIndex);
    }
}
