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

        float nextGuestsUpdateAt;

        /// <summary>
        /// Once a second of the 10 FPS tick: the guest manager rebuilds the guests ready to unlock and drops an
        /// expired limited-time guest.
        /// </summary>
        void UpdateGuestsOnceASecond()
        {
            nextGuestsUpdateAt -= TICK_10FPS;
            if (nextGuestsUpdateAt <= 0)
            {
                nextGuestsUpdateAt += 1f;
                GuestManagerAIController.OnUpdate1FPS(context);
            }
        }
    }
}
