using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;
using UnityEngine;
using UnityEngine.Rendering;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Builds preview copies of houses, their decors and units for display inside the UI through
    /// the render-to-UI sub view.
    /// </summary>
    public static class UIHouseRenderExt
    {
        /// <summary>
        /// If house is null, render house based on house template's defined default decor set.
        /// Else render the given house.
        /// </summary>
        public static void Render(BaseGame game, BaseGameView gameView, UIHouseRender uiRender, string houseTemplateId, bool isShowUnit, House house)
        {
           var hGame = game as HouseGame;
           var hGameView = gameView as HouseGameView;
           var houseTemplate = HouseTemplate.GetById(houseTemplateId);
           // The factory below builds a fresh HouseView each time it runs. Everything it creates
           // lives on the HouseDecorSurface layer so the decor room camera renders it.
           MetaManager.instance.view.GetSubView<RenderToUISubView>().Render(uiRender.anchorRender, () =>
           {
               var houseView = houseTemplate.viewPrefab.Instantiate<HouseView>();
                 
               // House house can be null, in this case render the template's default set.
               if (house != null)
               {
                   // Render house in house's current state.
                   if (house.decorsInUse != null)
                   {
                       // Loop through all house decor types, e.g. rug, wall, etc.
                       foreach (var (decorType, decorsInType) in house.decorsInUse)
                       {
                           // Decors whose template or sprite prefab is missing come back null and
                           // are skipped, so one bad entry does not stop the rest of the room.
                           foreach (var decor in decorsInType)
                           {
                               HouseDecorContainer decorContainer = CreateDecor(hGame, hGameView, houseView, decor);
                               if(decorContainer != null)
                                   houseView.Items.Add(decorContainer.transform);
                           }
                       }
                   }

                   // Saved units keep their position in room space, so it is converted to world
                   // space before placing them.
                   if (isShowUnit && house.houseUnits != null)
                   {
                       foreach (var unit in house.houseUnits)
                       {
                           // The saved unit is passed along so pets can pick their sprite from
                           // their own pet data.
                           UnitSprite unitSprite = CreateUnitSprite(hGame, hGameView, unit.templateId, houseView.RoomToWorldPosition(unit.pos), unit.isFaceRight, unit);
                           houseView.AddPreviewUnitSprite(unitSprite, unit.isFaceRight);
                       }
                   }
               }
               else
               {
                   // Render house in its default state according to its template.
                 
                   // Create all decors according to template definition.
                   // Loop through decorCount of housetype ... eg: 2 rugs 4 walls .... but the pair also store quantity ... wtf
                   foreach (StringIntPair stringIntPair in houseTemplate.decorCount)
                   {
                       var count = stringIntPair.value;

                       if (house != null)
                       {
                           count = house.CountHouseDecor(stringIntPair.key);
                       }
                     
                       // The index picks which placement point of this decor template to use. For
                       // example, a value of 2 creates decors at indexes 0 and 1.
                       for (var i = 0; i < count; i++)
                       {
                           HouseDecorContainer decorContainer = CreateDecorByTemplateId(hGame, hGameView, houseTemplateId, houseView, stringIntPair.key, stringIntPair.value, i);
                           if(decorContainer != null)
                               houseView.Items.Add(decorContainer.transform);
                       }
                   }
                 
                   // Render units (and avatar) according to template definition.
                   // e.g. PlayerHouseAvatarUnitId: 
                   // - typeId: DI_GRN_1
                   //   qty: 1
                   // - typeId: DI_GRN_2
                   //   qty: 1
                   // - typeId: DI_BWN_3
                   //   qty: 1
                   // - typeId: DI_GRY_2
                   //   qty: 1
                   if (isShowUnit && houseTemplate.unitIds != null)
                   {
                       // loop through all placement points defined for units in the decor room. e.g. UN_1, UN_2, .... 
                       for (var i = 0; i < houseTemplate.unitIds.Length; i ++)
                       {
                           // Units map to placement points by array position. A unit whose point
                           // is missing from the prefab is skipped without a log.
                           string placementId = HouseViewUtil.GetUnitPlacementId(i);
                           PlacementPt placementPt = houseView.GetPlacementPoint(placementId);
                           if(placementPt == null)
                               continue;
                           UnitSprite unitSprite = CreateUnitSprite(hGame, hGameView, houseTemplate.unitIds[i], placementPt.GetPositionInWorldSpace(), placementPt.isFaceRight);
                           houseView.AddPreviewUnitSprite(unitSprite, placementPt.isFaceRight);
                       }
                   }
               }

               // Sorting happens once, after every item and unit has been added.
               houseView.SortItemsBulkInit();
               // The root object is handed back for rendering into anchorRender.
               return houseView.gameObject;
           }, false, null, LayerMask.NameToLayer("HouseDecorSurface") /*Note: Render in house decor room instead of the unit room for now*/);
        }

        /// <summary>
        /// Create a copy of house's decor layer in given room view based on the provided decorTemplate definition
        /// for all decors provided in house template definition (i.e. DecorCount)
        /// </summary>
        private static HouseDecorContainer CreateDecorByTemplateId(HouseGame game, HouseGameView gameView, string houseTemplateId, HouseView houseView, string decorTemplateId, int totalCount, int decorIndex)
        {
            // Returns null, after logging, when the template or its sprite prefab is missing. The
            // caller skips nulls.
            var decorTemplate = HouseDecorTemplate.GetById(decorTemplateId);
            if (decorTemplate == null)
            {
                SkyDebug.Log("[UIHouseRenderExt].CreateDecorByTemplateId Failed to find decorTemplate: " + decorTemplateId);
                return null;
            }
            
            if (decorTemplate.spritePrefab == null)
            {
                SkyDebug.Log($"[UIHouseRenderExt].CreateDecorByTemplateId spritePrefab of decorTemplate is null for {decorTemplateId}");
                return null;
            }
            
            var houseTemplate = HouseTemplate.GetById(houseTemplateId);
            // The placement point depends on both the decor template and its index, so each copy
            // of the same decor gets its own slot.
            string placementId = houseTemplate.GetDecorPlacementId(decorTemplateId, decorIndex);
   
            PlacementPt placementPt = houseView.GetPlacementPoint(placementId);
            if (placementPt == null)
            {
                SkyDebug.Log($"[UIHouseRenderExt].CreateDecorByTemplateId Failed to find placement point {placementId} for {decorTemplateId}");
                return null;
            }
            Vector3 pos = placementPt.GetPositionInWorldSpace();
            
            // Scale comes from the placement point's local scale, so the default layout follows
            // the sizes set in the house prefab.
            HouseDecorContainer decorContainer = HouseViewUtil.CreateDecorContainer(game, gameView, houseView, decorTemplateId, placementPt.transform.localScale);
            houseView.PlaceItemAtDefaultParent(decorContainer.transform, pos);
            
            return decorContainer;
        }

        /// <summary>
        /// Create a copy of house's decor layer in given room view based on the provided decor instance.
        /// </summary>
        private static HouseDecorContainer CreateDecor(HouseGame game, HouseGameView gameView, HouseView houseView, HouseDecor decor)
        {
            var decorTemplateId = decor.templateId;
            var decorTemplate = HouseDecorTemplate.GetById(decorTemplateId);
            if (decorTemplate == null)
            {
                SkyDebug.Log("[UIHouseRenderExt].CreateDecor Failed to find decorTemplate: " + decorTemplateId);
                return null;
            }
            
            if (decorTemplate.spritePrefab == null)
            {
                SkyDebug.Log($"[UIHouseRenderExt].CreateDecor spritePrefab of decorTemplate is null for {decorTemplateId}");
                return null;
            }
            
            // Saved decors use their own stored scale, unlike the template path, which uses the
            // placement point's scale.
            HouseDecorContainer decorContainer = HouseViewUtil.CreateDecorContainer(game, gameView, houseView, decorTemplateId, decor.scale);
            
            var localPos = decor.pos;
            // Stored positions are in room space and must be converted before placing.
            var worldPos = houseView.RoomToWorldPosition(localPos);
            houseView.PlaceItemAtDefaultParent(decorContainer.transform, worldPos);
            return decorContainer;
        }
        
        /// <summary>
        /// Create either a unit or an avatar sprite instance that is configured to use the same sprite and gear appearance
        /// as in-gameplay version. This sprite can be placed into anywhere in a ui anchor to represent the actual unit 
        /// in-game.
        /// </summary>
        private static UnitSprite CreateUnitSprite(HouseGame game, HouseGameView gameView, string unitTemplateId, Vector3 worldPos, bool isFaceRight, HouseUnit unit = null)
        {
            // Stays null until one of the branches below creates a sprite. That is why a failed
            // avatar attempt falls through to the generic unit path.
            UnitSprite unitSprite = null;
         
            // Try create avatar sprite
            if (UnitUtil.IsAvatar(unitTemplateId) || UnitUtil.IsNeighborAvatar(unitTemplateId))
            {
                // Check if the unit template Id is actually an avatar.
                var avatarUnitTemplate = UnitTemplate.GetUnitById(unitTemplateId) as AvatarUnitTemplate;

                // The cast gives null for templates that are not avatar templates. The generic
                // path then handles them.
                if (avatarUnitTemplate != null)
                {
                    // Find the avatar in game model.
                    var avatar = game.GetAvatarByUnitTemplateId(unitTemplateId);
                    // An avatar template with no matching avatar in the game model also falls
                    // through to the generic path.
                    if (avatar != null)
                    {
                        AvatarSprite avatarSprite = avatarUnitTemplate.spritePrefab.Instantiate<AvatarSprite>();
                        unitSprite = avatarSprite.GetComponent<UnitSprite>();
                        // Initialize applies this avatar's gear, so the preview looks the same as
                        // in gameplay.
                        avatarSprite.Initialize(game, gameView, avatar);
                        
                        // Remove all back sleeve (sorting order -1)   
                        // e.g. the hair item used to be always-on and additional back sleeve item depends on the hair used to draw at the sorting order -1.
                        foreach (var gearPart in avatarSprite.gearParts)
                        {
                            if (gearPart.slot == GearSlot.BackSleeve)
                            {
                                gearPart.anchor.Unload();
                            }
                        }
                    }
                }
            }

            // Try create unit sprite
            if (unitSprite == null)
            {
                var unitTemplate = UnitTemplate.GetUnitById(unitTemplateId);
                // Pets need a pet instance to pick their sprite prefab. Units placed from the
                // template pass no unit, so their pets log an error and produce no sprite.
                if (unitTemplate is PetUnitTemplate)
                {
                    var pet = unitTemplate as PetUnitTemplate;
                    if (unit?.pet != null)
                    {
                        // For pet, we need to create another instance if the sprite instance is still in use
                        var petSprite = pet.GetSpritePrefab(unit.pet).Instantiate<PetSprite>();
                        petSprite?.Initialize(game, gameView, unit.pet, true);
                        unitSprite = petSprite?.GetComponent<UnitSprite>();
                    }
                    else
                    {
                        SkyDebug.LogError("[UIHouseRenderExt].CreateUnitSprite Pet not in the unit? Should investigate");
                    }
                }
                else
                {
                    // Non-pet units use the template's own sprite prefab.
                    unitSprite = unitTemplate.GetSpritePrefab().Instantiate<UnitSprite>();
                }
               
            }

            // When nothing was created, null is returned and no position or pose is applied.
            if (unitSprite != null)
            {
                unitSprite.transform.position = worldPos;
                unitSprite.SetOrientation(isFaceRight);
                // Pin the animator's "Static" layer at full weight so the preview shows a still pose.
                // Units without an animator or without that layer are warned about.
                var animator = unitSprite.anim;
                if (animator == null)
                {
                    SkyDebug.LogWarning($"[UIHouseRenderExt].CreateUnitSprite No Animator on the unit sprite for {unitTemplateId}, cannot pin the preview pose");
                }
                else
                {
                    // Unity returns -1 when the controller has no layer with this name.
                    var staticLayerIndex = animator.GetLayerIndex("Static");
                    if (staticLayerIndex < 0)
                    {
                        var controller = animator.runtimeAnimatorController;
                        var controllerName = controller != null ? controller.name : "(none)";
                        SkyDebug.LogWarning($"[UIHouseRenderExt].CreateUnitSprite Controller {controllerName} has no 'Static' layer for unit {unitTemplateId}, so the preview renders an animating unit at an arbitrary frame");
                    }
                    else
                    {
                        animator.SetLayerWeight(staticLayerIndex, 1f);
                    }
                }
            }
          
            return unitSprite;
        }
    }
}
