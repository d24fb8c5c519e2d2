/*
 * Forwards a completed-guide event in the house scene to HouseSwitchHudButtonExt, together with
 * the HUD's HouseSwitchHudButton.
 */
using System.Collections;
using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public class HouseModelEventGuideCompletedViewHandler : HouseModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(HouseGame game, HouseGameView view, EventData eventData)
        {
            var modelEventGuideCompletedData = (ModelEventGuideCompletedData) eventData;

            // A null eventData casts to null, so this check also covers a missing event. Events
            // without a guideId are ignored.
            if (modelEventGuideCompletedData == null || modelEventGuideCompletedData.guideId == null)
            {
                yield break;
            }

            var checkListHudButton = view.GetSubView<HeadsUpDisplaySubView>().GetButton<HouseSwitchHudButton>();
            HouseSwitchHudButtonExt.OnModelEventGuideCompleted(game, view, checkListHudButton, modelEventGuideCompletedData);
        }
    }
}
