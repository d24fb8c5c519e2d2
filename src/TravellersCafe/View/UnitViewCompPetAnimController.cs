/*
 * Switches a pet between its walk and idle sprites around the wait state: it shows the template's
 * walk sprite on leaving wait and its normal sprite on entering a wait.
 */
using System.Collections;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.View
{
    public class UnitViewCompPetAnimController : UnitViewCompController
    {
        public override IEnumerator OnUnitStateChanged(CoreGame game, CoreGameView gameView, UnitView unitView,
            UnitViewComp comp,
            UnitState oldState, UnitState newState)
        {
            if (comp is not UnitViewCompPetAnim petComp)
            {
                yield break;
            }

            if (oldState is UnitStateWait)
            {
                var templ = Template.UnitData.GetUnitById(petComp.Unit.templateId);
                // Templates may have no custom prefab table or no "UnitSpriteWalk" entry; either
                // way the sprite is left unchanged.
                if (templ.customPrefabs != null)
                {
                    if (templ.customPrefabs.TryGetValue("UnitSpriteWalk", out var walkPrefab))
                    {
                        unitView.SetSprite(walkPrefab);
                    }
                }
            }

            if (newState is UnitStateWait waitState2)
            {
                // Short pauses keep the walk sprite: a wait spanning 0.5 stays walking, while one
                // spanning 3 switches to the idle sprite.
                if ((waitState2.endAt - waitState2.startAt) > 1f)
                {
                    var spritePrefab = Template.UnitData.GetUnitById(petComp.Unit.templateId).unitViewSpritePrefab;
                    unitView.SetSprite(spritePrefab);
                }
            }
        }
    }
}
