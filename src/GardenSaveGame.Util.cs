using Miraren.AdorableGarden.Model;

namespace Miraren
{
    public partial class GardenSaveGame
    {
        /// <summary>
        /// The garden's named values kept between sessions (the idle rewards timer among them),
        /// read outside the garden to time the notifications.
        /// </summary>
        public PersistVarsManager persistVarsManager = new PersistVarsManager();
    }
}
