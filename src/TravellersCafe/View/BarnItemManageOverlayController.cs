/*
 * Static handlers drive the barn item management overlay. OpenOverlay builds it from a bundle
 * prefab, initializes it and opens it. The overlay's initialize event and the barn-item-updated
 * event both go through HandleInitialize, which reloads the item scroller and refreshes the
 * capacity counter. The two paths differ only in whether the scroller is asked to delay its load.
 * Selecting an item sets up the overlay's sell view for that item id and anchor rect, then
 * displays its panel.
 */
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.UI.MetaUI;
using I2.Loc;
using Miraren.TravellersCafe.EventsData;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
public static class BarnItemManageOverlayController
{
    //-----------------------------------------------
    // Handles
    //-----------------------------------------------

    //--------------------------------------
    public static void OnInitialize(CoreGame game,  CoreGameView gameView, BarnItemManageOverlay overlay)
    {
        // The first population passes isDelayLoad true, while barn-update refreshes pass false;
        // that flag is the only difference between the two entry points.
        HandleInitialize(game, gameView, overlay, isDelayLoad: true);
    }

    //--------------------------------------
    public static void OnBarnItemSelected(CoreGame game, CoreGameView gameView, BarnItemManageOverlay overlay, int barnItemIndex, string barnItemId, RectTransform rect)
    {
        SkyDebug.Log($"[{(nameof(BarnItemManageOverlay))}].{nameof(OnBarnItemSelected)}: " + barnItemId, overlay);

        // opensheet.
        overlay.itemSellView.Initialize(game, gameView, barnItemId, rect);
        // Initialize runs before Display so the sell panel opens already bound to the newly
        // selected item rather than the previous one.
        overlay.itemSellView.panelWidget.Display(-1);
    }

    //--------------------------------------
    public static void OnModelEventBarnItemUpdated(CoreGame game, CoreGameView gameView, BarnItemManageOverlay overlay, ModelEventBarnItemUpdatedData eventData)
    {
        HandleInitialize(game, gameView, overlay, isDelayLoad: false);
    }


    //--------------------------------------
    static void HandleInitialize(CoreGame game, CoreGameView gameView, BarnItemManageOverlay overlay, bool isDelayLoad)
    {
        overlay.scroller.Initialize(game, isDelayLoad);

        //---
        int maxCount = game.CountPerkValue(SpecType.BARN_MAX_COUNT).RoundToInt();
        overlay.maxCountText.SetValue(maxCount);

        int curCount = game.GetAllBarnItemCount();
        overlay.curCountText.SetValue(curCount);

        // Only a count strictly above capacity switches to fullCountColor: with a max of 50, a
        // count of 50 stays normal and 51 turns full.
        overlay.curCountText.color = (curCount > maxCount) ? overlay.fullCountColor : overlay.normalCountColor;
    }



    //-----------------------------------------------
    // OpenWidget
    //-----------------------------------------------

    //--------------------------------------
    public static BarnItemManageOverlay OpenOverlay(CoreGame game, CoreGameView gameView)
    {
        var prefab = new SkyAssetPrefab(AssetLoadType.Bundle, "sanctuary/ui/barn/prefabs", "BarnItemManageOverlay");
        var overlay = UIOverlayController.instance.CreateOverlay<BarnItemManageOverlay>(prefab);
        // Initialize is called before Open so the overlay receives the game and view before it is
        // shown.
        overlay.Initialize(game, gameView);
        overlay.Open();
        return overlay;
    }
}
}
