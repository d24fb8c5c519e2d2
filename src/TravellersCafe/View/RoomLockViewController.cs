/*
 * Static logic for the lock panel shown over a room that is still locked. OnInitialize hides the
 * panel for unlocked rooms. Otherwise it fills in the room name, one cost widget per unlock cost,
 * the coloured requirement text and the unlock button's alert. OnUpdate reruns it every frame, but
 * only for the room the game is currently on. The unlock button checks the requirement and then
 * each cost. Only when both pass does it raise the unlock-room event, leaving the actual unlock to
 * its listener.
 */
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using I2.Loc;
using Miraren.UI.MetaUI;
using UnityEngine;
using EventDataPool = Miraren.TravellersCafe.EventsData.EventDataPool;
using ViewEventUnlockRoomClickedData = Miraren.TravellersCafe.EventsData.ViewEventUnlockRoomClickedData;

namespace Miraren.TravellersCafe.View
{
public static class RoomLockViewController
{
    //-----------------------------------------------
    // Initialize
    //-----------------------------------------------

    //--------------------------------------
    public static void OnInitialize(CoreGame game, CoreGameView gameView, RoomLockView view, string roomId)
    {
        var isUnlocked = game.IsRoomUnlocked(roomId);
        view.panel.SetActive(!isUnlocked);
        if (isUnlocked)
            return;
        
        var room = RoomData.GetRoomByTemplateId(roomId);
        view.roomNameText.SetText(room != null ? (string)room.name : null);

        var roomUnlockCosts = game.GetRoomUnlockCosts(roomId);
        if (roomUnlockCosts != null)
        {
            int curIndex = 0;
            // The pool hands out exactly as many widgets as there are costs and releases the rest,
            // so curIndex lines each widget up with the cost at the same position.
            var uiCosts = view.uiCostPool.GetAndReleaseRemaining<UIResource>(roomUnlockCosts.Length);
            foreach (var uiCost in uiCosts)
            {
                uiCost.Initialize(game, gameView, roomUnlockCosts[curIndex]);
                curIndex++;
            }
        }
        else
        {
            // A null cost array releases every pooled widget.
            view.uiCostPool.ReleaseAll();
        }

        var unlockRequirement = game.GetRoomUnlockRequirement(roomId);
        // The requirement line appears only for a positive dropCount. Its colour shows whether the
        // player already meets it, and its text wraps the spec icon followed by the count in the
        // UnlocksAt string.
        if (unlockRequirement != null && unlockRequirement.dropCount > SkyNum.Zero)
        {
            if (game.IsHaveEnough(unlockRequirement))
                view.unlockReqText.SetColor(view.reqMetColor);
            else
                view.unlockReqText.SetColor(view.reqNotMetColor);
            view.unlockReqText.SetText((string)new StringParamLoc(ScriptLocalization.Common.UnlocksAt, new object[] { new StringParamLoc("{0}{1}", new object[] { unlockRequirement.specType.ToIconString(), unlockRequirement.dropCount }) }));
        }
        else
        {
            view.unlockReqText.gameObject.SetActive(false);
        }

        // unlockRoom button alert
        view.unlockButton.transform.Find("AnchorAlert").GetComponent<UIAnchor>()?.AddOrRemoveChild(game.IsCanUnlockRoom(roomId));
    }


    //-----------------------------------------------
    // Update
    //-----------------------------------------------

    //--------------------------------------
    public static void OnUpdate(CoreGame game, CoreGameView gameView, RoomView roomView, RoomLockView view, float deltaTime)
    {
        // Only the panel of the current room is refreshed; other rooms' lock panels keep their
        // last state.
        if (game.CurRoomId != roomView.Room.templateId)
            return;

        OnInitialize(game, gameView, view, roomView.Room.templateId);
    }


    //-----------------------------------------------
    // Button Handling
    //-----------------------------------------------

    //--------------------------------------
    public static void OnUnlockButtonClick(CoreGame game, CoreGameView gameView, RoomLockView view, string roomId)
    {
        // is exceed count?
        var unlockRequirement = game.GetRoomUnlockRequirement(roomId);
        // The requirement is checked before any cost. If it is unmet, a floating text naming the
        // spec type appears at the button and the click ends there.
        if (unlockRequirement != null && !game.IsHaveEnough(unlockRequirement))
        {
            UIUtil.AddFloatingText(new StringParamLoc(ScriptLocalization.Common.NotEnough, new object[] { unlockRequirement.specType.ToNameString() }), 1.5f, 1f, view.unlockButton.transform.position, null);
            return;
        }

        // check is enough.
        var roomUnlockCosts = game.GetRoomUnlockCosts(roomId);
        bool hasEnough = true;
        if (roomUnlockCosts != null)
        {
            foreach (var cost in roomUnlockCosts)
            {
                // At the first unpaid cost the store is opened for that cost and the loop stops,
                // so one click opens at most one store prompt.
                if (!game.IsHaveEnough(cost))
                {
                    hasEnough = false;
                    StoreOverlay.OpenStoreByChestWhenNotEnough(game, gameView, cost);
                    break;
                }
            }
        }

        // unlock
        if (hasEnough)
        {
            // With a null cost array hasEnough stays true, so the event is still raised.
            var pooledEvent = EventDataPool.instance.GetViewEventUnlockRoomData(roomId);
            view.ViewEventUnlockRoomClicked?.Invoke(pooledEvent);
        }
    }
}
}
