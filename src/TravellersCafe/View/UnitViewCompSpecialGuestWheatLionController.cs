/*
 * Drives the view for the wheat lion guest. While it waits for a click, the unit is clickable and
 * shows a default icon. While it performs, it shows a talk sprite and a countdown icon. On each
 * state change, cleanup for the old state runs before setup for the new one. The countdown is
 * filled on creation and again at every four-per-second update.
 */
using System.Collections;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public class UnitViewCompSpecialGuestWheatLionController : UnitViewCompUIIconController
    {
        public override IEnumerator OnUnitStateChanged(CoreGame game, CoreGameView gameView, UnitView unitView,
            UnitViewComp comp, UnitState oldState, UnitState newState)
        {
            if (comp is not UnitViewCompSpecialGuestWheatLion wheatComp)
            {
                yield break;
            }

            // old state
            //=======================================
            if (oldState is UnitStateSpecialWaitForClick)
            {
                // Turning clicks off and removing the icon undoes the wait-for-click setup below.
                unitView.SetIsCanClick(false);
                RemoveIcon(game, gameView, wheatComp);
            }
            else if (oldState is UnitStateWheatLionPerform)
            {
                var templ = Template.UnitData.GetUnitById(wheatComp.Unit.templateId);
                // Leaving the performance restores the template's normal sprite and drops the
                // countdown icon.
                unitView.SetSprite(templ.unitViewSpritePrefab);
                RemoveIcon(game, gameView, wheatComp);
            }

            // new state
            //=======================================
            if (newState is UnitStateSpecialWaitForClick specialState)
            {
                unitView.SetIsCanClick(true);
                var iconInstance = InstantiateIcon(game, gameView, wheatComp, (SkyAssetPrefab)null);
            }
            else if (newState is UnitStateWheatLionPerform danceState)
            {
                unitView.SetSprite(wheatComp.talkSpritePrefab);

                // The countdown prefab is loaded by address and must provide UIFillBarMulti and
                // UITimer for UpdateTimer.
                var prefab = new SkyAssetPrefab(AssetLoadType.Address, "units/specialguests/prefabs",
                    "UnitAlert_SpecialGuest_Timer") { components = new[] { typeof(UIFillBarMulti), typeof(UITimer) } };
                var iconInstance = InstantiateIcon(game, gameView, wheatComp, prefab);
                // The icon is filled at once instead of showing stale values until the next
                // quarter-second tick.
                UpdateTimer(unitView, comp);
            }
        }

        public override void OnUpdateFourFPS(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewComp comp,
            float deltaTime)
        {
            base.OnUpdateFourFPS(game, gameView, unitView, comp, deltaTime);
            UpdateTimer(unitView, comp);
        }

        private void UpdateTimer(UnitView unitView, UnitViewComp comp)
        {
            // Does nothing unless the unit is performing, so the per-tick call is harmless in
            // every other state.
            if (comp?.Unit?.unitState is UnitStateWheatLionPerform wheatState)
            {
                // A negative remainder is clamped: with originalCD 15 and cdSecLeft 6.5, the bar
                // on channel 0 shows 6.5 of 15 and the timer shows 6.5 seconds, while -2 would
                // show 0.
                var cdSecLeft = Mathf.Max(0, wheatState.cdSecLeft);
                var wheatComp = comp as UnitViewCompSpecialGuestWheatLion;
                if (wheatComp.iconInstance != null)
                {
                    var fillBar = wheatComp.iconInstance.GetComponent<UIFillBarMulti>();
                    fillBar.UpdateMaxValue(0, wheatState.originalCD, true);
                    fillBar.UpdateValue(0, cdSecLeft, true);

                    var uiTimer = wheatComp.iconInstance.GetComponent<UITimer>();
                    uiTimer.SetTimeSpan(System.TimeSpan.FromSeconds(cdSecLeft));
                }
            }
        }
    }
}
