using System.Linq;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The house state shared by every scene: the decor shop (its guest lands in the garden, it
    /// sells in the house), the houses and the challenge events.
    /// </summary>
    public partial class BaseGame
    {
        public DailyDecorShopManager dailyDecorShopManager = new DailyDecorShopManager();
        public HouseManager houseManager = new HouseManager();

        /// <summary>
        /// The player's challenge events as the server sent them, oldest first.
        /// </summary>
        public ChallengeHouseManager[] auxChallengeHouseManagers;

        /// <summary>
        /// The newest challenge event's state.
        /// </summary>
        public ChallengeHouseManager auxChallengeHouseManager { get { return auxChallengeHouseManagers?.LastOrDefault(); } }
    }
}
