using Miraren.TravellersCafe;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.UI.MetaUI
{
    /// <summary>
    /// The ad part of a resource's info (for an ad cost): the watch-ad button, enabled once an ad,
    /// a skip or a ticket is at hand, with the loading and ticket panels; it redraws when that
    /// changes.
    /// </summary>
    public class UIResourceInfoAds : MonoBehaviour
    {
        public UIButton watchAdButton;
        public GameObject watchAdIcon;
        public GameObject[] loadingShowPanels;
        public GameObject[] loadingHidePanels;
        public GameObject ticketCostPanel;
        public UIChest uiTicketCount;
        public bool IsCanShowAds;
        public SpecType ResourceType { get; private set; }
        public LootData.Chest Chest { get; private set; }
        CoreGame game;
        CoreGameView gameView;

        public void SetResource(CoreGame game, CoreGameView gameView, SpecType resourceType, LootData.Chest chest = null)
        {
            this.game = game;
            this.gameView = gameView;
            ResourceType = resourceType;
            Chest = chest;
            UpdateUI();
        }

        public void UpdateUI() => UIResourceInfoAdsController.UpdateUI(game, gameView, this);

        void Update()
        {
            if (game != null)
            {
                UIResourceInfoAdsController.OnUpdate(game, gameView, this, Time.deltaTime);
            }
        }
    }
}
