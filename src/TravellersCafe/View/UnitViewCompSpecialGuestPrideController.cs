/*
 * Drives the view for the pride special guest. While it waits for a click, the unit is clickable
 * and shows a default icon. While it performs, it shows a performance sprite and a countdown icon.
 * On each state change, cleanup for the old state runs before setup for the new one. The countdown
 * is refreshed on creation and again at the four-per-second update.
 */
using System.Collections;
using System;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using UnityEngine;
using Miraren.UI;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.View
{
    public class UnitViewCompSpecialGuestPrideController : UnitViewCompUIIconController
    {
        public override IEnumerator OnUnitStateChanged(CoreGame game, CoreGameView gameView, UnitView unitView,
            UnitViewComp comp, UnitState oldState, UnitState newState)
        {
            if (comp is not UnitViewCompSpecialGuestPride prideComp)
            {
                yield break;
            }

            // old state
            //=======================================
            if (oldState is UnitStateSpecialWaitForClick)
            {
                // Turning clicks off and removing the icon undoes the wait-for-click setup below.
                unitView.SetIsCanClick(false);
                RemoveIcon(game, gameView, prideComp);
            }
            else if (oldState is UnitStatePridePerform)
            {
                var templ = Template.UnitData.GetUnitById(prideComp.Unit.templateId);
                // Leaving the performance puts back the template's normal sprite and drops the
                // timer icon.
                unitView.SetSprite(templ.unitViewSpritePrefab);
                RemoveIcon(game, gameView, prideComp);
            }

            // new state
            //=======================================
            if (newState is UnitStateSpecialWaitForClick specialState)
            {
                unitView.SetIsCanClick(true);
                // Passing a null prefab leaves the choice of icon to InstantiateIcon.
                var iconInstance = InstantiateIcon(game, gameView, prideComp, (SkyAssetPrefab)null);
            }
            else if (newState is UnitStatePridePerform danceState)
            {
                unitView.SetSprite(prideComp.danceSpritePrefab);

                // The timer prefab is loaded by address and must carry UIFillBarMulti and UITimer,
                // which UpdateTimer looks up.
                var prefab = new SkyAssetPrefab(AssetLoadType.Address, "units/specialguests/prefabs",
                    "UnitAlert_SpecialGuest_Timer") { components = new[] { typeof(UIFillBarMulti), typeof(UITimer) } };
                var iconInstance = InstantiateIcon(game, gameView, prideComp, prefab);
                // The bar and timer are filled at once rather than waiting for the next
                // quarter-second tick.
                UpdateTimer(unitView, comp);
            }
        }

        public override void OnUpdateFourFPS(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewComp comp,
            float deltaTime)
        {
            base.OnUpdateFourFPS(game, gameView, unitView, comp, deltaTime);
            
            // The base update runs first, and then the countdown is refreshed.
            UpdateTimer(unitView, comp);
        }
        
        private void UpdateTimer(UnitView unitView, UnitViewComp comp)
        {
            // Outside the perform state this does nothing, so calling it on every tick is
            // harmless.
            if (comp?.Unit?.unitState is UnitStatePridePerform danceState)
            {
                // A negative remainder is clamped to zero: with originalCD 20 and cdSecLeft -1,
                // the bar on channel 0 shows 0 of 20 and the timer shows zero.
                var cdSecLeft = Mathf.Max(0, danceState.cdSecLeft);
                var prideComp = comp as UnitViewCompSpecialGuestPride;
                if (prideComp.iconInstance != null)
                {
                    var fillBar = prideComp.iconInstance.GetComponent<UIFillBarMulti>();
                    fillBar.UpdateMaxValue(0, danceState.originalCD, true);
                    fillBar.UpdateValue(0, cdSecLeft, true);

                    var uiTimer = prideComp.iconInstance.GetComponent<UITimer>();
                    uiTimer.SetTimeSpan(TimeSpan.FromSeconds(cdSecLeft));
                }
            }
        }
    }
}
