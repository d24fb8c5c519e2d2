namespace Miraren.AdorableGarden.Template
{
    public partial class UnitTemplate
    {
        /// <summary>
        /// The unit's name, as gear perks and a pet (until the player names it) show it.
        /// </summary>
        public string name;
    }
}
