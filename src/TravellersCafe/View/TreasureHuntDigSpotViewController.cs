/*
 * Builds and refreshes the clickable dig spot views on the treasure hunt map. Initialize links a
 * view to its map and dig spot data, places it, and sets its dug or undug look through
 * UpdateDugState. The overlay's dig playback also calls UpdateDugState after a dig. A click is
 * only logged and passed up through the map controller to the overlay controller, which checks the
 * cost and performs the dig.
 */
using UnityEngine;
using Miraren.UI.MetaUI;
using Miraren.UI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Model;
using Miraren.Loot;
using DG.Tweening;

namespace Miraren.TravellersCafe.View
{
    public static class TreasureHuntDigSpotViewController
    {
        public static void Initialize(GameLogicContext context, TreasureHuntMapView mapView, TreasureHuntDigSpotView digSpotView, TreasureHuntDigSpot digSpot)
        {
            digSpotView.Context = context;
            digSpotView.mapView = mapView;
            digSpotView.digSpot = digSpot;
            digSpotView.transform.SetParent(mapView.digSpotParent, false);
            var pos = mapView.backgroundView.origin.position;
            digSpotView.transform.position = pos;
            digSpotView.transform.localPosition = new Vector3(digSpot.pos.x, digSpot.pos.y, 0);
            // The visuals are set from the data at creation, so reloading a map shows spots that
            // were already dug.
            UpdateDugState(digSpotView, digSpot);
            // Claimed spots keep the selector's existing index, because only unclaimed spots get a
            // sprite variant.
            if (!digSpot.isClaimed)
            {
                var spriteSelector = digSpotView.notDugSpriteSelector;
                // The variant comes from the instance id, so the same spot keeps the same sprite
                // across reloads; for example, id 7 with 3 sprites gives index 1.
                spriteSelector.index = digSpot.instanceId % spriteSelector.sprites.Length;
            }
        }

        public static void OnButtonClick(GameLogicContext context, TreasureHuntMapView mapView, TreasureHuntDigSpotView digSpotView)
        {
            SkyDebug.Log($"[TreasureHuntDigSpotView].OnButtonClick: Dig {digSpotView.digSpot.instanceId}");
            TreasureHuntMapViewController.OnDigTreasureHuntMap(context, mapView, digSpotView);
        }

        /// <summary>
        /// A non-null digResult counts as dug: the button is disabled and the dug object replaces
        /// the undug one. A null result restores the clickable undug state.
        /// </summary>
        public static void UpdateDugState(TreasureHuntDigSpotView digSpotView, TreasureHuntDigSpot digSpot)
        {
            if (digSpot.digResult != null)
            {
                digSpotView.button.buttonState = ButtonState.Disabled;
                digSpotView.dugObj.SetActive(true);
                digSpotView.notDugObj.SetActive(false);
            }
            else
            {
                digSpotView.button.buttonState = ButtonState.Normal;
                digSpotView.dugObj.SetActive(false);
                digSpotView.notDugObj.SetActive(true);
            }
        }
    }
}
