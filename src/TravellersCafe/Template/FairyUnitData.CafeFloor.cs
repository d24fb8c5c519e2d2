namespace Miraren.TravellersCafe.Template
{
    public partial class FairyUnitData
    {
        /// <summary>
        /// What must be met before the fairy can be unlocked.
        /// </summary>
        public LootData.Chest[] unlockRequirements = new LootData.Chest[0];
    }
}
