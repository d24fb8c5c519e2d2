namespace Miraren.AdorableGarden.Model
{
    public partial class YardGame
    {
        /// <summary>
        /// The yard keeps all its item boxes together.
        /// </summary>
        public override ItemBoxManager GetItemBoxManager(string itemBoxId) => itemBoxManager;
    }
}
