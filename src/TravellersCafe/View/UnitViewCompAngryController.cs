/*
 * Shows an angry bubble above a unit while it is in the angry state, holding the thumbnail of the
 * recipe the unit is angry about. OnUnitStateChanged removes the old bubble before it creates a
 * new one, so a change from one angry state to another replaces the bubble. The bubble prefab is
 * loaded from an asset bundle and placed at the unit's bubble locator.
 */
using System.Collections;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.View
{
    public class UnitViewCompAngryController : UnitViewCompController
    {
        
        /// <summary>
        /// HandleAngryStart reads a UIAnchor from the created bubble to hold the recipe thumbnail.
        /// </summary>
        public SkyAssetPrefab angryBubblePrefab = new SkyAssetPrefab(AssetLoadType.AssetBundle, "units/unitstates/angry/prefabs", "UnitStateUI_Angry") { component = typeof(UIAnchor) };

        public override void OnInitialize(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewComp comp)
        {
            if (comp is UnitViewCompAngry)
            {
                var bubble = (comp as UnitViewCompAngry).locBubble;
                // Places the bubble locator at 0.8 of the unit's height, before the base replays
                // a current anger.
                ViewUtil.SetUnitViewLocatorVerticalPos(unitView, bubble, 0.8f);
            }
            
            base.OnInitialize(game, gameView, unitView, comp);
        }

        public override IEnumerator OnUnitStateChanged(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewComp comp, UnitState oldState,
            UnitState newState)
        {
            // End runs before start, so when both states are angry the old bubble is removed
            // before the new one is made.
            if (oldState is UnitStateAngry)
            {
                yield return HandleAngryEnd(gameView, unitView, (UnitViewCompAngry)comp, oldState as UnitStateAngry);
            }
            if (newState is UnitStateAngry)
            {
                yield return HandleAngryStart(gameView, unitView, (UnitViewCompAngry)comp, newState as UnitStateAngry);
            }
        }

        private IEnumerator HandleAngryStart(CoreGameView gameView, UnitView unitView, UnitViewCompAngry comp, UnitStateAngry unitState)
        {
            ViewUtil.SetUnitViewLocatorHorizontalPos(comp.locBubble, true);
            
            var room = gameView.GetSubView<RoomsSubView>().GetRoomViewByUnit(comp.Unit);
            // The result is stored on the component so that HandleAngryEnd can remove it later.
            comp.angryBubble = ViewUtil.InstantiateUI(gameView, comp.angryBubble, angryBubblePrefab, room, comp.locBubble);
            AudioTrigger.PlaySound("SFX_GuestAngry");

            var recipeData = CafeRecipeData.GetRecipeById(unitState.recipeId);
            // An unknown recipe id leaves the bubble without a thumbnail.
            if (recipeData != null)
            {
                var chatBubbleAnchor = comp.angryBubble.GetComponent<UIAnchor>();
                chatBubbleAnchor.SetPrefab(recipeData.thumbnailPrefab);
                chatBubbleAnchor.AddChild();
            }
            
            yield break;
        }
        private IEnumerator HandleAngryEnd(CoreGameView gameView, UnitView unitView, UnitViewCompAngry comp, UnitStateAngry unitState)
        {
            ViewUtil.RemoveUI(comp.angryBubble);
            // Cleared so a later start does not see the removed bubble.
            comp.angryBubble = null;
            
            yield break;
        }

    }
}
