using System;
using System.Linq;
using Miraren.Account;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The house state shared by every scene: the decor shop (its guest lands in the garden, it
    /// sells in the house), the houses and the challenge events.
    /// </summary>
    public partial class BaseGame
    {
        public DailyDecorShopManager dailyDecorShopManager = new DailyDecorShopManager();

        /// <summary>
        /// The player's challenge events as the server sent them, oldest first: kept in the player's aux record,
        /// where the challenge poll reads them.
        /// </summary>
        public ChallengeHouseManager[] auxChallengeHouseManagers
        {
            get { return MetaManager.instance.GetSubManager<PlayerAuxSubManager>().GetDbPlayerAux()?.playerAuxData?.challengeHouseManagers; }
            set { MetaManager.instance.GetSubManager<PlayerAuxSubManager>().GetDbPlayerAux().playerAuxData.challengeHouseManagers = value; }
        }

        /// <summary>
        /// The newest challenge event's state.
        /// </summary>
        public ChallengeHouseManager auxChallengeHouseManager { get { return auxChallengeHouseManagers?.LastOrDefault(); } }

        public Action<ModelEventAuxChallengeHouseUpdatedData> ModelEventAuxChallengeHouseUpdated;
        public Action<ModelEventHouseWatchAdUnlockCountChangedData> ModelEventHouseWatchAdUnlockCountChanged;
        public Action<ModelEventSkinChangedData> ModelEventSkinChanged;

        public int GetHouseDecorUnlockHearts(string houseDecorId) => BaseGameExt.GetHouseDecorUnlockHearts(this, houseDecorId);
        public void SetChallengeGachaItems(LootChest[] items) => BaseGameExt.SetChallengeGachaItems(this, items);
        public bool IsChallengeHouseUnlocked() => ChallengeHouseAISubControllerExt.IsChallengeHouseUnlocked(this);
        public LootChest[] GetChallengeGachaRolledResult() => ChallengeHouseAISubControllerExt.GetChallengeGachaRolledResult(this);
        public int GetChallengeGachaPurchaseCount() => ChallengeHouseAISubControllerExt.GetChallengeGachaPurchaseCount(this);

        /// <summary>
        /// Counts ads watched toward unlocking a decor (a negative delta takes them back).
        /// </summary>
        public void ModifyHouseDecorWatchedAdUnlockCount(string houseDecorTemplateId, int delta)
        {
            houseManager.ModifyUnlockDecorWatchAdCount(houseDecorTemplateId, delta);
            ModelEventHouseWatchAdUnlockCountChanged?.Invoke(EventDataPool.instance.GetModelEventHouseWatchAdUnlockCountChangedData(houseDecorTemplateId));
        }
    }
}
