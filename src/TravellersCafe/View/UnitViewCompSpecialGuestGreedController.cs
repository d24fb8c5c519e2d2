/*
 * Drives the view for the greedy special guest across two states. While it waits for a click, the
 * unit is clickable and shows an icon bound to a watch-ad chest. During its dance it shows a dance
 * sprite and a timer icon. On each state change, cleanup for the old state runs before setup for
 * the new one. The timer is refreshed at the four-per-second update, and a static hook refreshes
 * the chest icon when a resource changes.
 */
using System.Collections;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using UnityEngine;
using System;
using System.Collections.Generic;
using Miraren.TravellersCafe.EventsData;
using Miraren.UI;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.View
{
    public class UnitViewCompSpecialGuestGreedController : UnitViewCompUIIconController
    {
        public override IEnumerator OnUnitStateChanged(CoreGame game, CoreGameView gameView, UnitView unitView,
            UnitViewComp comp, UnitState oldState, UnitState newState)
        {
            if (comp is not UnitViewCompSpecialGuestGreed greedComp)
            {
                yield break;
            }

            // old state
            //=======================================
            if (oldState is UnitStateSpecialWaitForClick)
            {
                // Turning clicks off and removing the icon undoes exactly what the wait-for-click
                // setup below adds.
                unitView.SetIsCanClick(false);
                RemoveIcon(game, gameView, greedComp);
            }
            else if (oldState is UnitStateGreedDance)
            {
                var templ = Template.UnitData.GetUnitById(greedComp.Unit.templateId);
                // Leaving the dance restores the template's normal sprite in place of the dance
                // sprite.
                unitView.SetSprite(templ.unitViewSpritePrefab);
                RemoveIcon(game, gameView, greedComp);
            }

            // new state
            //=======================================
            if (newState is UnitStateSpecialWaitForClick specialState)
            {
                unitView.SetIsCanClick(true);
                // A null prefab lets InstantiateIcon pick the icon to create; the returned
                // instance is expected to carry a UIResource for the chest.
                var iconInstance = InstantiateIcon(game, gameView, greedComp, (SkyAssetPrefab)null);
                iconInstance.GetComponent<UIResource>().SetChest(game, gameView,
                    LootData.Chest.ChestWatchAd(Ads.SkyAdsCategory.UnitClaim_GreedySpecialGuest), null);
            }
            else if (newState is UnitStateGreedDance danceState)
            {
                unitView.SetSprite(greedComp.danceSpritePrefab);

                // The timer icon is loaded by address and must provide UIFillBarMulti and UITimer,
                // which UpdateTimer reads.
                var prefab = new SkyAssetPrefab(AssetLoadType.Address, "units/specialguests/prefabs",
                    "UnitAlert_SpecialGuest_Timer") { components = new[] { typeof(UIFillBarMulti), typeof(UITimer) } };
                var iconInstance = InstantiateIcon(game, gameView, greedComp, prefab);
                // The timer is filled at once so the icon does not show stale values until the
                // next quarter-second tick.
                UpdateTimer(unitView, comp);
            }
        }

        public override void OnUpdateFourFPS(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewComp comp,
            float deltaTime)
        {
            base.OnUpdateFourFPS(game, gameView, unitView, comp, deltaTime);
            
            UpdateTimer(unitView, comp);
        }


        /// <summary>
        /// Only Spade resource updates refresh the icon; other resource types and a missing icon
        /// are ignored.
        /// </summary>
        public static void OnModelEventResourceUpdate(CoreGame game, UnitViewCompSpecialGuestGreed greedComp,
            ModelEventResourceUpdatedData eventData)
        {
            // refresh resource
            if (eventData.specType == SpecType.Spade)
            {
                if (greedComp.iconInstance != null)
                {
                    greedComp.iconInstance.GetComponent<UIResource>()?.Refresh();
                }
            }
        }

        /// <summary>
        /// Does nothing unless the unit is currently dancing, so the per-tick call is harmless in
        /// any other state.
        /// </summary>
        private void UpdateTimer(UnitView unitView, UnitViewComp comp)
        {
            if (comp?.Unit?.unitState is UnitStateGreedDance danceState)
            {
                // Negative time is clamped: with originalCD 30 and cdSecLeft -0.2, the bar on
                // channel 0 reads 0 of 30 and the timer shows zero.
                var cdSecLeft = Mathf.Max(0, danceState.cdSecLeft);
                var greedComp = comp as UnitViewCompSpecialGuestGreed;
                if (greedComp.iconInstance != null)
                {
                    var fillBar = greedComp.iconInstance.GetComponent<UIFillBarMulti>();
                    fillBar.UpdateMaxValue(0, danceState.originalCD, true);
                    fillBar.UpdateValue(0, cdSecLeft, true);

                    var uiTimer = greedComp.iconInstance.GetComponent<UITimer>();
                    uiTimer.SetTimeSpan(TimeSpan.FromSeconds(cdSecLeft));
                }
            }
        }
    }
}
