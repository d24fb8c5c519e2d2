/*
 * Makes the icebreaker staff unit clickable while it waits to be paid and shows an icon with the
 * spade count. Both are removed when the unit leaves that state, and cleanup for the old state
 * runs before setup for the new one.
 */
using System.Collections;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.View
{
    public class UnitViewCompStaffIcebreakerController : UnitViewCompUIIconController
    {
        public override IEnumerator OnUnitStateChanged(CoreGame game, CoreGameView gameView, UnitView unitView,
            UnitViewComp comp,
            UnitState oldState, UnitState newState)
        {
            if (comp is not UnitViewCompStaffIcebreaker icebreakerComp)
            {
                yield break;
            }

            if (oldState is UnitStateIcebreakerWaitToPay)
            {
                // Clicking is turned off and the icon removed, which undoes the setup below.
                unitView.SetIsCanClick(false);
                RemoveIcon(game, gameView, icebreakerComp);
            }

            if (newState is UnitStateIcebreakerWaitToPay waitToPayState)
            {
                unitView.SetIsCanClick(true);
                var iconInstance = InstantiateIcon(game, gameView, icebreakerComp, (SkyAssetPrefab)null);
                // The icon prefab must expose a UITextInt under the "Text" key of its ObjectData,
                // or the lookup has nothing to set.
                var uiText = iconInstance.GetComponent<ObjectData>().GetData<Miraren.UI.UITextInt>("Text");
                // The count is taken once at entry; it is not refreshed while the state lasts.
                uiText.SetValue(waitToPayState.spadeCount, true);
            }
        }
    }
}
