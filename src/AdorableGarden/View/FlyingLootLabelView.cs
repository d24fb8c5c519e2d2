using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The "+N" label with the loot icon that pops up where loot was gained; FlyingLootLabelViewExt holds its logic.
    /// </summary>
    public class FlyingLootLabelView : MonoBehaviour
    {
        public TMP_Text Label;
        public UIChestInfo IconInfo;
        public Animator Animator;
        BaseGame game;
        BaseGameView gameView;

        /// <summary>
        /// A blank prefab has no parts: each is a blank child.
        /// </summary>
        void Awake()
        {
            if (Label == null)
            {
                Miraren.TravellersCafe.View.BlankPrefabParts.Add(this);
            }
        }

        public void Initialize(BaseGame game, BaseGameView gameView, Vector3 worldPosition, LootChest loot)
        {
            this.game = game;
            this.gameView = gameView;
            FlyingLootLabelViewExt.Initialize(game, gameView, this, worldPosition, loot);
        }

        public void Unload() => FlyingLootLabelViewExt.Unload(game, gameView, this);
    }
}
