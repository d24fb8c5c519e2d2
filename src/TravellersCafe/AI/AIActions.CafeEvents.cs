namespace Miraren.TravellersCafe.AI
{
    public partial class AIActionSpecialUnit
    {
        /// <summary>
        /// Set once the special guest's buff has run this visit, so it runs once.
        /// </summary>
        public bool isUsed;
    }
}
