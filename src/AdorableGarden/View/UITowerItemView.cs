using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UITowerItemViewExt holds its logic.
    /// </summary>
    public class UITowerItemView : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, LootChest loot, bool isCrossed)
        {
            this.game = game;
            this.gameView = gameView;
            UITowerItemViewExt.Initialize(game, gameView, this, loot, isCrossed);
        }

        public void InitializePetItem(PetTowerGridItemData data, bool isCrossed) => UITowerItemViewExt.InitializePetItem(game, gameView, this, data, isCrossed);
        public void Follow(Transform target) => UITowerItemViewExt.Follow(game, gameView, this, target);
    }
}
