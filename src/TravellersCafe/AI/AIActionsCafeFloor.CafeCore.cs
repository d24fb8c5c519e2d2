namespace Miraren.TravellersCafe.AI
{
    public partial class AIActionOrderFood
    {
        /// <summary>
        /// When the guest placed the order (Unix seconds, server time).
        /// </summary>
        public long createdAt => orderedAtUnix;
    }
}
