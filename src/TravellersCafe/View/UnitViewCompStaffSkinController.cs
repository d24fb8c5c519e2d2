/*
 * Keeps a staff unit's sprite in step with its skin. On initialize, and whenever the comp's
 * current skin id differs from its target, the sprite is rebuilt from the staff's skin while
 * keeping the unit's clickability and its sorting layer and order.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.View
{
  public class UnitViewCompStaffSkinController : UnitViewCompController
  {
    public override void OnInitialize(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewComp comp)
    {
      base.OnInitialize(game, gameView, unitView, comp);

      var staff = game.staffManager.Get(unitView.TemplateObject.templateId);
      if (staff != null)
      {
        SetSkin(game, comp, staff.skinId);
      }
    }

    public override void OnUpdateFourFPS(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewComp comp, float deltaTime)
    {
      base.OnUpdateFourFPS(game, gameView, unitView, comp, deltaTime);

      var skinComp = comp as UnitViewCompStaffSkin;
      // Polled four times a second, so a new target skin takes effect on the next tick.
      if (skinComp.curSkinId != skinComp.targetSkinId)
      {
        SetSkin(game, comp, skinComp.targetSkinId );
      }
    }

    void SetSkin(CoreGame game, UnitViewComp comp, string skinId)
    {
      var skinViewComp = comp as UnitViewCompStaffSkin;

      // These are read before the sprite is replaced and reapplied after it, so the new sprite
      // keeps them.
      var oldIsCanClick = comp.UnitView.GetIsCanClick();
      string oldSortingLayerName = null;
      // int.MinValue marks that no renderer existed before, in which case no sorting order is
      // restored.
      int oldSortingOrder = int.MinValue;
      if (comp.UnitView.UnitSprite.spriteRenderer != null)
      {
        oldSortingLayerName = comp.UnitView.UnitSprite.spriteRenderer.sortingLayerName;
        oldSortingOrder = comp.UnitView.UnitSprite.spriteRenderer.sortingOrder;
      }
      comp.UnitView.SetSprite(GetUnitSpritePrefab(game, comp));
      comp.UnitView.SetIsCanClick(oldIsCanClick);
      if (oldSortingLayerName != null && comp.UnitView.UnitSprite.spriteRenderer != null)
      {
        comp.UnitView.UnitSprite.spriteRenderer.sortingLayerName = oldSortingLayerName;
      }
      if (oldSortingOrder != int.MinValue && comp.UnitView.UnitSprite.spriteRenderer != null)
      {
        comp.UnitView.UnitSprite.spriteRenderer.sortingOrder = oldSortingOrder;
      }

      // Marks the target as applied so the tick check stops calling this.
      skinViewComp.curSkinId = skinViewComp.targetSkinId;
    }

    SkyAssetPrefab GetUnitSpritePrefab(CoreGame game, UnitViewComp comp)
    {
      // Units whose template is not staff data get null. For staff, the skin's sprite is used when
      // it is set, otherwise the template's own sprite.
      var staffUnitData = UnitData.GetUnitById(comp.UnitView.TemplateObject.templateId) as StaffUnitData;
      if (staffUnitData != null)
      {
        // Show skin sprite for staff
        var staffInstance = game.staffManager.Get(comp.UnitView.TemplateObject.templateId);
        if (staffInstance != null)
        {
          var skinData = SkinData.GetSkinDataById(staffInstance.skinId);
          if (skinData?.unitViewSpritePrefab != null)
            return skinData.unitViewSpritePrefab;
        }
      }

      // We fallback to UnitData
      return staffUnitData?.unitViewSpritePrefab;
    }
  }
}
