/*
 * Rebuilds a room's decor view after a slot's decor changes, with effects when the game is already
 * running. The handler waits for any overlay to close, then, for player decor, hides the old view,
 * spawns upgrade effects and sound, and scrolls to the room before replacing the view and playing
 * a scale pop.
 */
using Miraren;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using System.Collections;
using UnityEngine;
using DG.Tweening;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventDecorUpdatedViewHandler : ModelEventViewHandler
    {

        /// <summary>
        /// One effect prefab reference per handler instance, instantiated once for every position
        /// the slot occupies.
        /// </summary>
        SkyAssetPrefab vfxPrefab = new SkyAssetPrefab(AssetLoadType.Addressable, "shared/decorupgrade/prefabs", "VFX_UpgradeDecor");

        protected override IEnumerator PlayInternal(CoreGameView coreGameView, CoreGame coreGame, EventData eventData)
        {

            if (eventData == null)
            {
                yield break;
            }

            var data = (ModelEventDecorUpdatedData)eventData;


            RoomsSubView roomsSubView = coreGameView.GetSubView<RoomsSubView>();

            // A room with no view in the rooms sub-view ends the coroutine, so nothing is updated.
            RoomView roomView = roomsSubView?.GetRoomViewByTemplateId(data.room.templateId);
            if (roomView == null)
            {
                yield break;
            }

            // wait for overlay to close
            while (MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() != null)
            {
                // Polls once per frame until no overlay is in front, so the effects play where the
                // player can see them.
                yield return null;
            }

            // Looked up before the check below, so decorData may be null when the slot has no
            // current decor.
            DecorData decorData = DecorData.GetDecorById(data.decorSlot.curDecorId);
            // Effects run only after initialization and only if the slot holds a decor; during
            // setup the view is just rebuilt.
            if (coreGame.isInitialized && !string.IsNullOrEmpty(data.decorSlot.curDecorId))
            {
                // get decor
                DecorView decorViewBefore = roomView.GetDecorView(data.decorSlot.GetInstanceId());
                if (decorViewBefore != null)
                {
        
                    // Scaling to zero hides the old decor while the effects play, before
                    // UpdateDecorView replaces it.
                    decorViewBefore.transform.localScale = Vector3.zero;
                }

                // animations
                if (decorData?.isForPlayer == true)
                {
                    // Each occupied room position gets its own effect instance, placed at that
                    // position converted to world space.
                    var occuppiedPos = data.decorSlot.GetAllPos(coreGame);
                    foreach (var pos in occuppiedPos)
                    {
                        var worldPos = roomView.RoomToWorldPosition(pos);
                        var go = vfxPrefab.Instantiate();
                        go.transform.position = worldPos;
                    }
                    
                    AudioTrigger.PlaySound("SFX_DecorUpgrade");

                    // focus roomview
                    coreGame.SetCurRoomId(data.room.templateId);
                    while (roomsSubView.roomScroller.isScrolling)
                    {
                        // Waits until the scroll to the room started by SetCurRoomId finishes, so
                        // the pop below happens on screen.
                        yield return null;
                    }
                }
            }

            // Rebuilds the slot's view even when the game is not initialized; only the pop below
            // is skipped then.
            DecorView decorView = roomView.UpdateDecorView(coreGame, coreGameView, ((ModelEventDecorUpdatedData)eventData).decorSlot);
            if (coreGame.isInitialized && decorView != null)
            {
                {
                    // pop upgrade effect
                    const float animDur = 0.35f;
                    foreach (Transform trans in decorView.GetDecorTransforms())
                    {
                        // Each decor transform starts at 0.7 and tweens to 1 over 0.35 seconds,
                        // where Ease.OutBack overshoots slightly before settling.
                        trans.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                        trans.DOScale(1f, animDur)
                            .SetEase(Ease.OutBack).Play();
                    }

                    // Holds the coroutine for the tween's length so the event finishes only when
                    // the pop ends.
                    yield return new WaitForSeconds(animDur);
                }
            }
        }
    }
}
