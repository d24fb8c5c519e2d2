/*
 * On a room unlock, hides the room's lock panel and, when the game is initialized, spawns an
 * upgrade effect at the lock view's position. Events of another type, and rooms with no view, end
 * the coroutine with no change.
 */
using System.Collections;
using Miraren.TravellersCafe.View;

using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventRoomUnlockedViewHandler : ModelEventViewHandler
    {
        /// <summary>
        /// One prefab reference is held per handler instance and instantiated afresh on every
        /// unlock.
        /// </summary>
        private SkyAssetPrefab vfxPrefab = new SkyAssetPrefab(AssetLoadType.Resource, "shared/decorupgrade/prefabs", "VFX_UpgradeDecor");
       
        protected override IEnumerator PlayInternal(CoreGameView coreGameView, Core.CoreGame coreGame, EventData myEventData)
        {
            var myEventData2 = myEventData as ModelEventRoomUnlockedData;
            if (myEventData2 == null)
            {
                yield break;
            }

            var roomView = coreGameView.GetSubView<RoomsSubView>()?.GetRoomViewByTemplateId(myEventData2.roomTemplateId);
            if (roomView == null)
            {
                yield break;
            }

            roomView.roomLockView.panel.SetActive(false);
            if (coreGame.isInitialized)
            {
                Vector2 worldPos = roomView.roomLockView.transform.position;

                SkyAssetPrefab unlockVFX = this.vfxPrefab;
                var vfx = unlockVFX.Instantiate();
                vfx.transform.position = worldPos;
            }
        }
    }
}
