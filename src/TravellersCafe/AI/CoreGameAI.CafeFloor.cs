using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.AI
{
    public partial class CoreGameAI
    {
        public Bread[] BakeBread(bool isWatchAd) => CoreGameAIExtension.BakeBread(context, isWatchAd);

        /// <summary>
        /// Makes the unlocked pet and its unit; returns the unit's instance id.
        /// </summary>
        public long CreateNewPet(string petId) => CoreGameAIExtension.CreatePet(context, petId);
    }
}
