namespace Miraren.AdorableGarden.Model
{
    public partial class PetEventManager
    {
        /// <summary>
        /// The pet event skin each unit wears, by unit template id.
        /// </summary>
        public FestivalSkinsManager skinsManager = new FestivalSkinsManager();
    }
}
