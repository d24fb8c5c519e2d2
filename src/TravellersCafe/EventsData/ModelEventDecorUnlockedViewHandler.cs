/*
 * After a decor unlock that carries bonus chests, shows at most one fly-up reward from the decor's
 * position and then refreshes resource views for all the bonuses. It first waits until no UI
 * overlay is in front. When the game is initialized, it also waits two frames and until the room
 * scroller stops before reading room view positions. A decor with no bonus list ends the coroutine
 * without any view change.
 */
using System.Collections;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;

using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventDecorUnlockedViewHandler : ModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(CoreGameView coreGameView, CoreGame coreGame, EventData eventData)
        {
            var myEventData = eventData as ModelEventDecorUnlockedData;

            if (myEventData == null)
            {
                yield break;
            }

            DecorData decorData = DecorData.GetDecorById(myEventData.unlockedDecorId);
            if (decorData.bonus == null)
            {
                yield break;
            }

            while (MonoBehaviourSingleton<Miraren.UI.MetaUI.UIOverlayController>.instance.GetFrontOverlay() != null)
            {
                yield return null;
            }

            if (coreGame.isInitialized)
            {
                // Find LootGain World Pos
                var roomsSubView = coreGameView.GetSubView<RoomsSubView>();

                yield return null;
                yield return null;
                
                // Wait for rooms to stop scrolling
                while (roomsSubView.roomScroller.isScrolling)
                {
                    yield return null;
                }

                var room = coreGame.GetRoomByDecorSlot(myEventData.decorSlot.templateId);
                var roomView = roomsSubView.GetRoomViewByTemplateId(room.templateId);

                LootGainSubView lootGainView = coreGameView.GetSubView<LootGainSubView>();
                
                // Only the first slot position is used: it is converted from room to world space
                // and then multiplied by the main camera's worldToLocalMatrix. With no positions,
                // the start stays null and the fly-up gets no explicit start point.
                var allpos  = myEventData.decorSlot.GetAllPos(coreGame);
                Vector2? lootGainFromWorldPos = null;
                if (allpos?.Count > 0)
                {
                    lootGainFromWorldPos = roomView.RoomToWorldPosition(allpos[0]);
                    lootGainFromWorldPos = Camera.main.transform.worldToLocalMatrix * lootGainFromWorldPos.Value;    
                }
                
                // Chests whose spec type has no fly-up support are passed over. The first
                // supported one plays, the coroutine waits for its callback, and the loop breaks.
                foreach (var chest in decorData.bonus)
                {
                    if (lootGainView.IsSupportFlyUpLootGain(chest.specType))
                    {
                        var isFlyUpDone = false;
                        
                        lootGainView.PlayFlyUpLootGain(coreGameView, chest, null,
                            new LootGainSubView.FlyupOptions() {startWorldPos = lootGainFromWorldPos}, () =>
                            {
                                isFlyUpDone = true;
                            });

                        while (!isFlyUpDone)
                        {
                            yield return null;
                        }
                        // only support one flyup loot gain per unlock
                        break;
                    }
                }
            }

            // This runs whether or not the game is initialized, and it syncs resource views for
            // every bonus chest, not just the one that flew up.
            ViewUtil.SyncAllResourceViewsByChests(coreGame, coreGameView, decorData.bonus);
        }
    }
}
