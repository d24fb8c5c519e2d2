/*
 * Keeps an ad-reward widget (UIAdsInfo) in step with whether the reward can be claimed now:
 * through skipping ads, spending a free ads ticket or watching a ready ad from SkyAdsSubManager.
 * UpdateUI runs on Initialize and whenever the perk with the listed id changes status, and it
 * delegates to UpdateUI_v1. UpdateUI_v1 picks the icon, enables or disables the button, fills the
 * progress text, toggles the loading panels and caches the outcome in info.IsAdsReady. UpdateUI_v2
 * computes the same outputs with a different priority and text handling. IsCanShowAds reports
 * readiness without touching the widget.
 */
using Miraren.Ads;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using Miraren.UI;
using I2.Loc;
using UnityEngine;


namespace Miraren.AdorableGarden.View
{
public static class UIAdsInfoExt
{
    /// <summary>
    /// These sprite references are shared by every widget; Sprite_Ads is the fallback icon when
    /// neither tickets nor skipping apply.
    /// </summary>
    private static SkyAssetSprite Sprite_Ads = new SkyAssetSprite(AssetLoadType.Atlas, "ui/textures.hd", "Icon_Ads");
    private static SkyAssetSprite Sprite_AdsSkip = new SkyAssetSprite(AssetLoadType.Atlas, "ui/textures.hd", "Icon_AdsSkip");

    public static void Initialize(BaseGame game, BaseGameView gameView, UIAdsInfo info, LootChest adsChest)
    {
        UpdateUI(game, gameView, info);
    }

    public static void OnModelEventPerkStatusChanged(BaseGame game, BaseGameView gameView, UIAdsInfo info, ModelEventPerkStatusChangedData eventData)
    {
        // Status changes of any other perk leave the widget unchanged.
        if (eventData.perkId == "PermaNoAdsSharedPerkTemplate")
        {
            UpdateUI(game, gameView, info);
        }
    }

    public static void UpdateUI_v1(BaseGame game, BaseGameView gameView, UIAdsInfo info)
    {
        var isAdsReady = false;
        var isTicketEnough = false;

        SkyAssetSprite iconSprite = null;

        if (!isAdsReady)
        {
            // A positive free-ticket count makes the button ready, switches to the ticket icon and
            // later shows the ticket-cost panel.
            isAdsReady = (game.GetResourceCount(SpecType.FreeAdsTickets) > IdleNum.zero);
            isTicketEnough = isAdsReady;

            if (isTicketEnough)
            {
                iconSprite = SpecTypeExt.GetSpriteAsset(SpecType.FreeAdsTickets);
            }
        }

        // Skipping overrides the icon even when tickets exist, but isTicketEnough keeps its value.
        // Example: with 2 tickets and skipping allowed, the icon is Sprite_AdsSkip and the
        // ticket-cost panel is still shown.
        if (BaseGameExt.IsCanSkipAds(game))
        {
            isAdsReady = true;
            iconSprite = Sprite_AdsSkip;
        }

        if (info.icon != null)
        {
            if (iconSprite == null)
                iconSprite = Sprite_Ads;

            info.icon.SetAndUpdateSprite(iconSprite, null);
        }

        // The ad network is asked only when neither tickets nor skipping already made the widget
        // ready; a ready ad leaves the icon on Sprite_Ads.
        if (!isAdsReady)
        {
            isAdsReady = MetaManager.instance.GetSubManager<SkyAdsSubManager>().IsReady(true);
        }

        if (info.button != null)
        {
            info.button.buttonState = (isAdsReady) ? ButtonState.NORMAL : ButtonState.DISABLE;
        }

        if (info.countText != null)
        {
            // With chest progress the text reads level over count, for example dropLvl 3 and
            // dropCount 10 give "3/10"; otherwise the watch-ad label is shown.
            if (info.Chest != null && info.Chest.dropCount > IdleNum.zero && info.Chest.dropLvl >= 0L)
            {
                var dropLvl = info.Chest.dropLvl;
                info.countText.SetText(new Localize.StringParamLoc("{0}/{1}", dropLvl, info.Chest.dropCount.ToString()));
            }
            else
            {
                info.countText.SetText(ScriptLocalization.Common.WatchAd);
            }
        }

        if (info.loadingShowPanels != null)
        {
            // The two panel groups are complementary: loadingShowPanels are visible only while not
            // ready and loadingHidePanels only when ready.
            foreach (var panel in info.loadingShowPanels)
            {
                if (panel != null)
                    panel.SetActive(!isAdsReady);
            }
        }

        if (info.loadingHidePanels != null)
        {
            foreach (var panel in info.loadingHidePanels)
            {
                if (panel != null)
                    panel.SetActive(isAdsReady);
            }
        }

        if (info.ticketCostPanel != null)
        {
            info.ticketCostPanel.SetActive(isTicketEnough);
        }

        // Cached so callers can check readiness without recomputing it.
        info.IsAdsReady = isAdsReady;
    }

    public static void UpdateUI_v2(BaseGame game, BaseGameView gameView, UIAdsInfo info)
    {
        var isTicketEnough = false;
        var isNotVideoAd = MetaManager.instance.GetSubManager<SkyAdsSubManager>().IsReady(true);
        var isSkipAds = false;

        SkyAssetSprite iconSprite = Sprite_Ads;
        // Here skipping takes priority over tickets and hides the ticket-cost panel, while the
        // ticket branch shows it; the ad network is always queried first.
        if (BaseGameExt.IsCanSkipAds(game))
        {
            isTicketEnough = true;
            isSkipAds = false;
            iconSprite = Sprite_AdsSkip;
        }
        else if (game.GetResourceCount(SpecType.FreeAdsTickets) > IdleNum.zero)
        {
            isTicketEnough = true;
            isSkipAds = true;
            iconSprite = SpecTypeExt.GetSpriteAsset(SpecType.FreeAdsTickets);
        }

        if (info.icon != null)
        {
            info.icon.SetAndUpdateSprite(iconSprite, null);
        }

        if (info.button != null)
        {
            info.button.buttonState = (isTicketEnough || isNotVideoAd) ? ButtonState.NORMAL : ButtonState.DISABLE;
        }

        if (info.countText != null)
        {
            // Unlike v1, a missing chest progress hides the text instead of replacing it, and
            // dropLvl is not range-checked.
            if (info.Chest != null && info.Chest.dropCount > IdleNum.zero)
            {
                info.countText.gameObject.SetActive(true);
                var dropLvl = info.Chest.dropLvl;
                info.countText.SetText(new Localize.StringParamLoc("{0}/{1}", dropLvl, info.Chest.dropCount.ToString()));
            }
            else
            {
                info.countText.gameObject.SetActive(false);
            }
        }

        if (info.loadingShowPanels != null)
        {
            foreach (var panel in info.loadingShowPanels)
            {
                if (panel != null)
                    panel.SetActive(!(isTicketEnough || isNotVideoAd));
            }
        }

        if (info.loadingHidePanels != null)
        {
            foreach (var panel in info.loadingHidePanels)
            {
                if (panel != null)
                    panel.SetActive((isTicketEnough || isNotVideoAd));
            }
        }

        if (info.ticketCostPanel != null)
        {
            info.ticketCostPanel.SetActive(isSkipAds);
        }

        info.IsAdsReady = isTicketEnough || isNotVideoAd;
    }

    /// <summary>
    /// This is the single entry point used by the other methods, so switching versions happens only
    /// here.
    /// </summary>
    public static void UpdateUI(BaseGame game, BaseGameView gameView, UIAdsInfo info)
    {
        UpdateUI_v1(game, gameView, info);
    }

    /// <summary>
    /// Only skipping and ad-network readiness count; free tickets are not considered, unlike in
    /// UpdateUI_v1.
    /// </summary>
    public static bool IsCanShowAds(BaseGame game, BaseGameView gameView, UIAdsInfo info)
    {
        var isAdsReady = false;

        if (BaseGameExt.IsCanSkipAds(game))
        {
            isAdsReady = true;
        }

        if (!isAdsReady)
        {
            isAdsReady = MetaManager.instance.GetSubManager<SkyAdsSubManager>().IsReady(true);
        }

        return isAdsReady;
    }
}
}
