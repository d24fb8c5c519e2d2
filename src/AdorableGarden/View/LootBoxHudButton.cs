using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// HUD button that opens the loot box select screen (viewPrefab); it shows the first key
    /// type and the number of keys, and hides while there are none (LootBoxHudButtonExt).
    /// </summary>
    public class LootBoxHudButton : MonoBehaviour
    {
        public UIButton button;
        public SkyAssetSpriteRenderer iconRndr;
        public TMP_Text countText;
        public SkyAssetPrefab viewPrefab;

        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            LootBoxHudButtonExt.OnInitialize(game, gameView, this);
        }

        public void OnButtonClick() => LootBoxHudButtonExt.OnButtonClick(game, gameView, this);

        public void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => LootBoxHudButtonExt.OnModelEventResourceUpdated(game, gameView, this, eventData);
    }
}
