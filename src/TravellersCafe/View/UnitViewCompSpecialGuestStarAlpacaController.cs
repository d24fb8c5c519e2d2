/*
 * Makes the star alpaca guest clickable and shows its default icon only while it waits for a
 * click. The unit's clickability and icon are undone when it leaves that state.
 */
using System.Collections;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.View
{
    public class UnitViewCompSpecialGuestStarAlpacaController : UnitViewCompUIIconController
    {
        public override IEnumerator OnUnitStateChanged(CoreGame game, CoreGameView gameView, UnitView unitView,
            UnitViewComp comp,
            UnitState oldState, UnitState newState)
        {
            if (comp is not UnitViewCompSpecialGuestStarAlpaca starAlpacaComp)
            {
                yield break;
            }

            // Cleanup for the old state runs before setup for the new one, so clickability and the
            // icon always match the current state.
            if (oldState is UnitStateSpecialWaitForClick)
            {
                unitView.SetIsCanClick(false);
                RemoveIcon(game, gameView, starAlpacaComp);
            }

            if (newState is UnitStateSpecialWaitForClick specialState)
            {
                unitView.SetIsCanClick(true);
                // The null prefab leaves the choice of icon to InstantiateIcon.
                var icon = InstantiateIcon(game, gameView, starAlpacaComp, (SkyAssetPrefab)null);
            }
        }
    }
}
