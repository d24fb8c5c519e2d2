/*
 * Guides the player toward a room that a guided task asks them to unlock, and reports progress 1
 * once the game says that room is unlocked. Guidance clears all overlays, then moves toward the
 * target one room at a time. For each hop, the current room and the target go to a shortest-path
 * search. The direction to the next room on that path drives a swiping hand. The hand stays up
 * until the room changes, an overlay opens or 10 seconds pass. Guidance continues only if the
 * player moved to the expected next room.
 */
using I2.Loc;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using Miraren.Util;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.TravellersCafe.Model
{
    public class GuidedTaskUnlockRoomController : GuidedTaskController
    {
        public override void OnUpdate10FPS(GuidedTask guidedTask, GameLogicContext context)
        {
            if (IsComplete(guidedTask, context.game))
                return;

            var unlockRoomTask = (GuidedTaskUnlockRoom)guidedTask;
            if (context.game.IsRoomUnlocked(unlockRoomTask.roomId))
            {
                context.game.UpdateGuidedTaskProgress(1);
            }
        }

        public override void SetIcon(CoreGame game, CoreGameView gameView, GuidedTask guidedTask, UIAnchor anchor, SkyAssetPrefab iconPrefab = null)
        {
            var roomId = ((GuidedTaskUnlockRoom)guidedTask).roomId;
            var roomData = RoomData.GetRoomByTemplateId(roomId);

            // Uses the room's thumbnail prefab and adds one child instance.
            anchor.SetPrefab(roomData.roomThumbnailPrefab);
            anchor.AddChild();
        }

        public override StringParamLoc GetDescription(CoreGame game, GuidedTask guidedTask, bool isShortDesc = false)
        {
            var roomId = ((GuidedTaskUnlockRoom)guidedTask).roomId;
            var roomData = RoomData.GetRoomByTemplateId(roomId);

            // isShortDesc is ignored; the room name is always shown in the highlight colour.
            return new StringParamLoc(ScriptLocalization.GuidedTask.UnlockRoom, new object[] { roomData.name.ToRichTextColor(DescSpecialColor) });
        }

        /// <summary>
        /// The code reads roomPath[0] as the room the swipe starts from and roomPath[1] as the
        /// neighbour to reach. roomDir comes from the entry in roomPath[0]'s side-room lists whose
        /// template id matches roomPath[1].
        /// </summary>
        void GetRoomDir(string curRoomId, string targetRoomId, out RoomData.RoomDir roomDir, out string nextRoomId)
        {
            nextRoomId = null;
            roomDir = RoomData.RoomDir.None;
            List<string> roomPath = AIDispatchBase.FindShortestRoomPathReverse(null, targetRoomId, curRoomId);

            // With no path, or a path of one room, the outputs stay None and null.
            if (roomPath == null || roomPath.Count < 2)
                return;

            var firstRoomData = RoomData.GetRoomByTemplateId(roomPath[0]);

            // sideRooms is searched before sideRoomsToScroll, and the first match wins; if neither
            // list holds roomPath[1], the outputs stay None and null.
            if (firstRoomData.sideRooms != null)
            {
                foreach (var sideRoomData in firstRoomData.sideRooms)
                {
                    if (sideRoomData.roomTemplateId == roomPath[1])
                    {
                        roomDir = sideRoomData.roomDir;
                        nextRoomId = roomPath[1];
                        return;
                    }
                }
            }

            if (firstRoomData.sideRoomsToScroll != null)
            {
                foreach (var sideRoomData in firstRoomData.sideRoomsToScroll)
                {
                    if (sideRoomData.roomTemplateId == roomPath[1])
                    {
                        roomDir = sideRoomData.roomDir;
                        nextRoomId = roomPath[1];
                        return;
                    }
                }
            }
        }

        protected override IEnumerator HandleGoTo(CoreGame game, CoreGameView gameView, GuidedTask guidedTask)
        {
            // Overlays are cleared first because both loops below run only while no overlay is in
            // front.
            UIOverlayController.instance.ClearOverlays();

            var myGuidedTask = guidedTask as GuidedTaskUnlockRoom;
            var tutorialView = gameView.GetSubView<TutorialSubView>();
            var roomSubView = gameView.GetSubView<RoomsSubView>();

            var targetRoomId = myGuidedTask.roomId;
            // Each pass handles one hop. For example, on a path A→B→C toward C, the hand points
            // toward B. Reaching B starts a pass from B, and reaching C ends the loop.
            while (game.CurRoomId != myGuidedTask.roomId && UIOverlayController.instance.GetFrontOverlay() == null)
            {
                var curRoomId = game.CurRoomId;
                GetRoomDir(curRoomId, targetRoomId, out RoomData.RoomDir roomDir, out string nextRoomId);

                var elapsedTime = 0f;
                TutorialSubViewController.DisplaySwipingHand(tutorialView, roomDir);
                while (elapsedTime <= 10f && game.CurRoomId == curRoomId && UIOverlayController.instance.GetFrontOverlay() == null)
                {
                    yield return null;
                    elapsedTime += Time.deltaTime;
                }
                TutorialSubViewController.StopSwipingHand(tutorialView);

                // Ending on a room other than nextRoomId stops guidance. This covers a wrong
                // swipe, an overlay opening without a move, and any move when no direction was
                // found, since nextRoomId is then null.
                if (elapsedTime > 10f || game.CurRoomId != nextRoomId)
                    yield break;

                nextRoomId = null;
            }

            // Stops the hand again when the outer loop ends on arrival or because an overlay is in
            // front.
            TutorialSubViewController.StopSwipingHand(tutorialView);
        }

        protected override void HandleStopGoto(CoreGame game, CoreGameView gameView, GuidedTask guidedTask)
        {
            var tutorialView = gameView.GetSubView<TutorialSubView>();
            TutorialSubViewController.StopArrows(tutorialView);
        }
    }
}
