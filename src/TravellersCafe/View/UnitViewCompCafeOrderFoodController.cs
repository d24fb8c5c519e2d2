/*
 * Shows a food-order bubble button above a guest while it is in the ordering state and removes it
 * when that state ends. OnInitialize places the bubble locator once. OnUnitStateChanged then runs
 * the end handler for the state being left before the start handler for the state being entered.
 * The button instance lives in the component's orderFoodButton field, which the start handler
 * fills and the end handler clears. The unit is clickable only while an order is showing.
 */
using System.Collections;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Model;
using UnityEngine;
using System.Collections.Generic;

namespace Miraren.TravellersCafe.View
{
    public class UnitViewCompCafeOrderFoodController : UnitViewCompController
    {
        public override void OnInitialize(Core.CoreGame game, CoreGameView gameView, UnitView unitView,
            UnitViewComp comp)
        {
            if (comp is UnitViewCompCafeOrderFood)
            {
                var bubbleLoc = (comp as UnitViewCompCafeOrderFood).locRequestBubble;
                // Places the bubble locator at 0.8 of the unit's vertical extent, once at setup
                // rather than on each order, and before the base replays a current order.
                ViewUtil.SetUnitViewLocatorVerticalPos(unitView, bubbleLoc, 0.8f);
            }
            base.OnInitialize(game, gameView, unitView, comp);
        }


        public override IEnumerator OnUnitStateChanged(Core.CoreGame game, CoreGameView gameView,
            UnitView unitView, UnitViewComp comp, UnitState oldState, UnitState newState)
        {
            // The old state is handled first, so an ordering-to-ordering change tears down the
            // previous button before a new one is made for the new recipe.
            if (oldState is UnitStateOrderingFood)
            {
                // sfx
                if (!(newState is UnitStateAngry)) // may turn to be angry
                {
                    // The served sound plays on every exit from ordering except a change to the
                    // angry state.
                    AudioTrigger.PlaySound("SFX_GuestServed", 0f);
                }

                yield return HandleOrderFoodEnd(gameView, unitView, comp as UnitViewCompCafeOrderFood);
            }

            if (newState is UnitStateOrderingFood)
            {
                yield return HandleOrderFoodStart(gameView, unitView, comp as UnitViewCompCafeOrderFood,
                    (newState as UnitStateOrderingFood).recipeId);
            }
        }

        private IEnumerator HandleOrderFoodStart(CoreGameView gameView, UnitView unitView,
            UnitViewCompCafeOrderFood comp, string recipeId)
        {
            var room = gameView.GetSubView<RoomsSubView>().GetRoomViewByUnit(comp.Unit);
            // The result replaces the field, so later calls work on whatever instance
            // InstantiateUI returns, drawn from the units sub-view's pool and placed under the
            // unit's room view.
            comp.orderFoodButton = ViewUtil.InstantiateUI(gameView, comp.orderFoodButton,
                gameView.GetSubView<UnitsSubView>().orderFoodButtonPool, room);
            if (comp.orderFoodButton != null)
            {
                // The bubble's side is set from the facing direction at order time, before the
                // button is moved onto the locator's position.
                ViewUtil.SetUnitViewLocatorHorizontalPos(comp.locRequestBubble, unitView.IsFacingRight);
                comp.orderFoodButton.Initialize(unitView, recipeId);
                comp.orderFoodButton.transform.position = comp.locRequestBubble.position;
                // Removing the handler before adding it keeps a reused button from holding two
                // subscriptions and firing the click twice.
                comp.orderFoodButton.onClick -= comp.OnViewEventUnitClicked;
                comp.orderFoodButton.onClick += comp.OnViewEventUnitClicked;
            }

            // The unit is made clickable even when no button could be created, so a click on the
            // unit itself can still count.
            unitView?.SetIsCanClick(true);
            yield break;
        }

        private IEnumerator HandleOrderFoodEnd(CoreGameView gameView, UnitView unitView,
            UnitViewCompCafeOrderFood comp)
        {
            // Clicking is turned off before the button is removed.
            unitView?.SetIsCanClick(false);
            if (comp.orderFoodButton != null)
            {
                comp.orderFoodButton.onClick -= comp.OnViewEventUnitClicked;
                // The handler is removed first so a pooled instance carries no link to this
                // component once reused, and clearing the field lets the next order start fresh.
                ViewUtil.RemoveUI(comp.orderFoodButton?.gameObject);
                comp.orderFoodButton = null;
            }
            yield break;
        }
    }
}
