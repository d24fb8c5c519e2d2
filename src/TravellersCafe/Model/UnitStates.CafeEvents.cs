namespace Miraren.TravellersCafe.Model
{
    public partial class UnitStateAngry
    {
        /// <summary>
        /// When the guest became angry (unix seconds): the angry-guest tutorial picks the latest.
        /// </summary>
        public long createdAt => angryAtUnix;
    }
}
