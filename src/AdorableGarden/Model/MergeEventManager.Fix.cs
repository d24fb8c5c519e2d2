namespace Miraren.AdorableGarden.Model
{
    public partial class MergeEventManager
    {
        /// <summary>
        /// When (Unix seconds, server time) the next point of energy recharges.
        /// </summary>
        public long GetNextEnergyRechargeAt()
        {
            return nextEnergyRechargeAt;
        }
    }
}
