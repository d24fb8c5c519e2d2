namespace Miraren.AdorableGarden.Template
{
    public partial class PerkDef
    {
        /// <summary>
        /// The floor prop this perk shows once bought.
        /// </summary>
        public PropId propId;
    }
}
