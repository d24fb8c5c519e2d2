/*
 * Lets a GameLogicContext make a table crate through TableAISubControllerExt.
 */
namespace Miraren.AdorableGarden.AI
{
    public partial class GameLogicContext
    {
        public void CreateTableCrate(int tableSetIndex) => TableAISubControllerExt.CreateTableCrate(this, tableSetIndex);
    }
}
