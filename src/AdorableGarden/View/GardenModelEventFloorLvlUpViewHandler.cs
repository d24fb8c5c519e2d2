/*
 * When a floor levels up, this handler launches a fly-up animation for each reward the loot gain
 * view supports, starting from the reward area of the floor level-up widget on screen. It only
 * starts the flights and finishes without waiting for them.
 */
using Miraren;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using Miraren.View;
using System.Collections;

namespace Miraren.AdorableGarden.View
{
    public class GardenModelEventFloorLvlUpViewHandler : GardenModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(GardenGame game, GardenGameView gameView, EventData myEventData)
        {
            ModelEventFloorLvlUpData eventData = (ModelEventFloorLvlUpData)myEventData;
            SkyDebug.Log($"[GardenModelEventFloorLvlUpViewHandler].PlayInternal {eventData.floorId}");
            GardenSubView gardenSubView = gameView.GetSubView<GardenSubView>();
            // Without the widget there is no start point, so no reward flies up at all.
            if (gardenSubView.FloorLevelUpWidget == null)
                yield break;

            if(eventData.rewards != null) {
                var subView = MetaManager.instance.view.GetSubView<LootGainSubView>();
                foreach(var reward in eventData.rewards) {
                    if(subView.IsSupportFlyUp(reward.specType)) {
                        // Converts the reward pool's world position to a screen point through the
                        // camera of its canvas, so each flight starts at the widget as it appears
                        // on screen.
                        var flyUpPos = gardenSubView.FloorLevelUpWidget.transform.GetCanvas(false).worldCamera.WorldToScreenPoint(gardenSubView.FloorLevelUpWidget.starRewardInfoPool.transform.position);
                        subView.FlyUpLoot(game, gameView, reward, flyUpPos);
                    }
                }
            }
        }
    }
}
