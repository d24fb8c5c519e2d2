namespace Miraren.AdorableGarden.Template
{
    public partial class UnitTemplate
    {
        /// <summary>
        /// The unit's description, as its invitation shows it.
        /// </summary>
        public string des;
    }
}
