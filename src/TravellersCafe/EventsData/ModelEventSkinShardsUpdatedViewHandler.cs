/*
 * Moves the shards bar on the level page of an open skin info overlay when a skin's shard count
 * rises. It waits for the bar's easing to finish. Unchanged or falling counts update nothing.
 */
using Miraren.UI.MetaUI;
using System.Collections;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventSkinShardsUpdatedViewHandler : ModelEventViewHandler
    {
        public ModelEventSkinShardsUpdatedViewHandler() { }

        protected override IEnumerator PlayInternal(TravellersCafe.View.CoreGameView coreGameView, TravellersCafe.Core.CoreGame coreGame, EventData eventData)
        {
            ModelEventSkinShardUpdatedData myEventData = eventData as ModelEventSkinShardUpdatedData;

            // An unchanged value ends the handler at once.
            if (myEventData.oldValue == myEventData.newValue)
                yield break;

            //when skinShard up
            if (myEventData.newValue > myEventData.oldValue)
            {
                TravellersCafe.View.SkinInfoView skinInfoView = UIOverlayController.instance.GetOpenedOverlay<TravellersCafe.View.SkinInfoView>();
                // Nothing is shown unless the skin info overlay is actually open.
                if (skinInfoView?.isOpen == true)
                {
                    //update skin shard of the level page
                    TravellersCafe.View.SkinInfoLevel level_page = skinInfoView.skinInfo.Find<TravellersCafe.View.SkinInfoLevel>();
                    if (level_page?.shardsBar != null)
                    {
                        // The bar is moved to the new shard value and the coroutine holds until
                        // its ease completes, which delays the events that follow.
                        level_page.shardsBar.UpdateValue(0, myEventData.newValue, false);
                        yield return level_page.shardsBar.WaitForEaseComplete();
                    }
                }
            }
        }
    }
}
