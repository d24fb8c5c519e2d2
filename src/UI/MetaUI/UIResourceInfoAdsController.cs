/*
 * Keeps an ad button in sync with whether the player can skip or watch an ad. OnUpdate runs only
 * for T_Ad resources. It compares a fresh IsCanShowAds result with the value UpdateUI cached on
 * the view, and redraws only when the two differ. UpdateUI works through a priority order:
 * skip-all buff, then per-location perk, then ad-skip tickets, then ad readiness. It then sets the
 * button state, the icon and the ticket and loading panels.
 */
using Miraren.Ads;
using Miraren.TravellersCafe;

namespace Miraren.UI.MetaUI
{
    /// <summary>
    /// 负责处理 UIResourceInfoAds 的业务逻辑
    /// </summary>
    public static class UIResourceInfoAdsController
    {
        public static void OnUpdate(
            TravellersCafe.Core.CoreGame game,
            TravellersCafe.View.CoreGameView gameView,
            UIResourceInfoAds infoAds, 
            float deltaTime
        ) {
            if (infoAds.ResourceType == SpecType.T_Ad) {
                var canShow = IsCanShowAds(game, infoAds);
                // Cheap check on every update; the full refresh runs only when availability flips.
                if (infoAds.IsCanShowAds != canShow) {
                    UpdateUI(game, gameView, infoAds);
                }
            }
        }
        
        public static void UpdateUI(
              TravellersCafe.Core.CoreGame game,
              TravellersCafe.View.CoreGameView gameView,
              UIResourceInfoAds infoAds
        ) {
            if (infoAds.ResourceType != SpecType.T_Ad) {
                return;
            }

            // freeSkip ends up meaning the button is usable, and hasTicket means a ticket will be
            // spent.
            bool freeSkip = false;
            bool hasTicket = false;
            
            if (TravellersCafe.Buff.BuffSkipAdsBySec.IsSkipAllAds(game)) {
                freeSkip = true;
                hasTicket = false;
            }
            else if (!string.IsNullOrEmpty(infoAds.Chest?.dropType)) {
                // A per-location perk for this chest's dropType counts as a free skip; a chest
                // without a dropType skips this check.
                if (game.CountPerkValue(SpecType.Cus_FreeTimerBypassAdByLocation, infoAds.Chest.dropType) > 0) {
                    freeSkip = true;
                    hasTicket = false;
                }
            }

            // Tickets are checked only when no buff or perk already applies, and having any ticket
            // makes the button usable.
            if (!freeSkip) {
                var ticketCount = game.GetResourceCount(SpecType.W_Aticket);
                hasTicket = ticketCount > 0;
                freeSkip = hasTicket;
                if (hasTicket) {
                    infoAds.uiTicketCount?.Initialize(game, gameView, LootData.Chest.ChestAdSkipTix((int)ticketCount));
                }
            }
            
            if (infoAds.watchAdIcon != null) {
                // The watch-ad icon is hidden only when a ticket will be spent; with a buff or
                // perk it stays visible.
                infoAds.watchAdIcon.SetActive(!hasTicket);
            }
            
            if (!freeSkip) {
                // Ad readiness is checked last, so an ad is offered only when nothing free is
                // available.
                freeSkip = MetaManager.instance.GetSubManager<SkyAdsSubManager>().IsReady();
            }
            
            if (infoAds.watchAdButton != null) {
                infoAds.watchAdButton.buttonState = freeSkip ? ButtonState.Enabled : ButtonState.Disabled;
            }
            
            // Loading panels show while nothing is usable. For example, with no buff, perk or
            // ticket and no ad loaded, the button is Disabled and these panels are on.
            if (infoAds.loadingShowPanels != null) {
                foreach (var loadingShowPanel in infoAds.loadingShowPanels) {
                    if (loadingShowPanel != null) {
                        loadingShowPanel.SetActive(!freeSkip);
                    }
                }
            }
            
            if (infoAds.loadingHidePanels != null) {
                foreach (var loadingHidePanel in infoAds.loadingHidePanels) {
                    if (loadingHidePanel != null) {
                        loadingHidePanel.SetActive(freeSkip);
                    }
                }
            }

            if (infoAds.ticketCostPanel != null) {
                infoAds.ticketCostPanel.SetActive(hasTicket);
            }
            
            // Cached here so OnUpdate can detect the next change.
            infoAds.IsCanShowAds = freeSkip;
        }
        
        private static bool IsCanShowAds(TravellersCafe.Core.CoreGame game, UIResourceInfoAds infoAds)
        {
            // Works through the same conditions as UpdateUI and returns the same true or false as
            // UpdateUI's freeSkip. If the two disagree, OnUpdate would redraw on every call.
            bool hasAdSkip = false;
            if (!string.IsNullOrEmpty(infoAds.Chest?.dropType))
            {
                hasAdSkip = game.CountPerkValue(SpecType.Cus_FreeTimerBypassAdByLocation, infoAds.Chest.dropType) > 0;
            }

            if (TravellersCafe.Buff.BuffSkipAdsBySec.IsSkipAllAds(game))
            {
                hasAdSkip = true;
            }
            
            if (!hasAdSkip)
            {
                hasAdSkip = game.GetResourceCount(SpecType.W_Aticket) > 0;
            }
            
            if (!hasAdSkip && MetaManager.instance.GetSubManager<SkyAdsSubManager>().IsReady())
            {
                return true;
            }

            return hasAdSkip;
        }
    }
}
