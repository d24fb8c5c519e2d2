/*
 * Sets up and updates a unit's visuals. Initialize picks the sprite prefab, pet-specific when
 * available and otherwise the template's, runs story-unit transport setup through the hotfix
 * manager, and wires controllers to the unit click handler. SetSprite swaps the sprite child and
 * moves input listeners to the new sprite. The connector methods move the unit between sorting
 * layers, and OnMoveStateChanged mirrors ladder and flight states into Animator parameters.
 * ResetFlipAndScale undoes stray flips using the parent's scale and the house unit's facing.
 */
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Hotfix;
using Miraren.UI;
using Miraren.Util;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    public static class UnitViewExt
    {
        public static void Initialize(BaseGame game, BaseGameView gameView, UnitView unitView, BaseRoomView roomView, Unit unit, PlacementSettings placementSettings, HouseUnit houseUnit)
        {
            // The pathfinding seeker only searches graphs included in the game view's mask.
            unitView.seeker.graphMask = gameView.AstarGraphMask;

            UnitTemplate unitTemplate = UnitTemplate.GetUnitById(unit.templateId);

            SkyAssetPrefab spritePrefab = null;
            if (unitTemplate is PetUnitTemplate petUnitTemplate)
            {
                // 꼭 HouseUnit의 HouseUnit.pet을 사용해야 한다. 단일 펫만 사용가능한 "PetPalette"나 "Donut"은 단일펫이 펫소개플레이어캐릭터이므로.
                Pet pet = null;
                if (houseUnit != null)
                {
                    pet = houseUnit.pet;
                }
                else
                {
                    pet = game.petManager.GetPet(unit.templateId);
                }

                spritePrefab = petUnitTemplate.GetSpritePrefab(pet);
            }
            // Covers non-pet units and pets whose template returns no pet-specific sprite.
            if (spritePrefab == null)
            {
                spritePrefab = unitTemplate.GetSpritePrefab();
            }

            unitView.SetSprite(spritePrefab);

            if (unitTemplate is StoryUnitTemplate storyUnitTemplate)
            {
                if (unitView.UnitSprite is StoryUnitSprite storyUnitSprite)
                {
                    // The method is invoked by its name string through the hotfix manager, so
                    // renaming InitializeTransport on StoryUnitSpriteExt breaks this call without
                    // a compile error.
                    HotfixSubManager.instance.Invoke(typeof(StoryUnitSpriteExt), "InitializeTransport", null, storyUnitSprite, storyUnitTemplate);
                }
            }

            foreach (var ctrl in unitView.ctrls)
            {
                if (ctrl != null)
                {
                    ctrl.Initialize(game, gameView, unitView, unit);
                    // Unsubscribing before subscribing keeps a single handler even when Initialize
                    // runs again on the same view.
                    ctrl.ViewEventUnitClicked -= unitView.OnViewEventUnitClicked;
                    ctrl.ViewEventUnitClicked += unitView.OnViewEventUnitClicked;
                }
            }
        }

        public static void OnEnterConnector(BaseGame game, BaseGameView gameView, UnitView unitView, int fromFloorIndex, int toFloorIndex)
        {
            // Inside a connector the unit sits on the Connector layer at order 0; leaving restores
            // the Room layer at the destination floor's order.
            unitView.SetSortingLayer(GardenSortingLayer.Connector);
            unitView.SetSortingOrder(0);
            unitView.UnitSprite.OnEnterConnector();
        }

        public static void OnExitConnector(BaseGame game, BaseGameView gameView, UnitView unitView, int fromFloorIndex, int toFloorIndex)
        {
            unitView.SetSortingLayer(GardenSortingLayer.Room);
            unitView.SetSortingOrder(FloorViewExt.GetFloorSortingOrder(toFloorIndex));
            unitView.UnitSprite.OnExitConnector();
        }
        /// <summary>
        /// Same as OnExitConnector, but the sorting order is given by the caller instead of derived
        /// from a floor index.
        /// </summary>
        public static void OnExitConnectorWithSortOrder(BaseGame game, BaseGameView gameView, UnitView unitView, int sortOrder)
        {
            unitView.SetSortingLayer(GardenSortingLayer.Room);
            unitView.SetSortingOrder(sortOrder);
            unitView.UnitSprite.OnExitConnector();
        }

        // Animation과 관련된 값은 Unit Class에서 안다뤘으면 좋겠지만, 동물들 특히 점 관련 애랑 나는 애들의 경우 로직을 명료하게 하기 위해 상태값이 필요할거 같아
        // 데이터 기반으로 상태를 동기화를 하도록 개발을 하거나, 지금처럼 연결 코드를 사용하거나 취향에 맞게 할것
        public const string AnimParam_IsClimbLadder = "IsClimbLadder";
        public const string AnimParam_IsFlying = "IsFlying";  // 점프중 관련
        public const string AnimParam_MoveState = "MoveState";
        /// <summary>
        /// Values written to the float "MoveState" parameter: 0 for ground and ladder, 1 for
        /// flight.
        /// </summary>
        public const int MoveState_Ground = 0;
        public const int MoveState_Fly = 1;
        public static void OnMoveStateChanged(BaseGame game, BaseGameView gameView, UnitView unitView, MoveState moveStateOld, MoveState moveStateNew)
        {
            // A null new state ends the old ladder or flight state; a non-null one starts the new
            // state, and in that case only the new state's start handler runs.
            if (moveStateNew == null)
            {
                if (moveStateOld is MoveStateClimbLadder)
                {
                    OnEndClimbLadder(unitView);
                }
                else if (moveStateOld is MoveStateFly)
                {
                    OnEndFly(unitView);
                }
            }
            else
            {
                if (moveStateNew is MoveStateClimbLadder)
                {
                    OnStartClimbLadder(unitView);
                }
                else if (moveStateNew is MoveStateFly)
                {
                    OnStartFly(unitView);
                }
            }
        }

        static void OnStartClimbLadder(UnitView unitView)
        {
            if (unitView.UnitSprite?.anim is Animator anim)
            {
                // Each parameter is set only if the unit's controller defines it with that type,
                // so sprites lacking ladder or move-state parameters are left alone.
                if (anim.HasParameter(AnimParam_IsClimbLadder, AnimatorControllerParameterType.Bool))
                {
                    anim.SetBool(AnimParam_IsClimbLadder, true);
                }
                if (anim.HasParameter(AnimParam_MoveState, AnimatorControllerParameterType.Float))
                {
                    anim.SetFloat(AnimParam_MoveState, MoveState_Ground);
                }
            }

            // Climbing forces a right-facing orientation, while OnStartFly forces left-facing.
            unitView.SetOrientation(isFaceRight: true);
        }
        static void OnEndClimbLadder(UnitView unitView)
        {
            if (unitView.UnitSprite?.anim is Animator anim)
            {
                if (anim.HasParameter(AnimParam_IsClimbLadder, AnimatorControllerParameterType.Bool))
                {
                    anim.SetBool(AnimParam_IsClimbLadder, false);
                }

                if (anim.HasParameter(AnimParam_MoveState, AnimatorControllerParameterType.Float))
                {
                    anim.SetFloat(AnimParam_MoveState, MoveState_Ground);
                }
            }
        }

        // 점프관련 
        static void OnStartFly(UnitView unitView)
        {
            if (unitView.UnitSprite?.anim is Animator anim)
            {
                if (anim.HasParameter(AnimParam_IsFlying, AnimatorControllerParameterType.Bool))
                {
                    anim?.SetBool(AnimParam_IsFlying, true);
                }

                if (anim.HasParameter(AnimParam_MoveState, AnimatorControllerParameterType.Float))
                {
                    anim.SetFloat(AnimParam_MoveState, MoveState_Fly);
                }
            }

            unitView.SetOrientation(isFaceRight: false);
        }

        static void OnEndFly(UnitView unitView)
        {
            if (unitView.UnitSprite?.anim is Animator anim)
            {
                if (anim.HasParameter(AnimParam_IsFlying, AnimatorControllerParameterType.Bool))
                {
                    // End handlers reset both the state flag and MoveState to their ground values.
                    anim.SetBool(AnimParam_IsFlying, false);
                }

                if (anim.HasParameter(AnimParam_MoveState, AnimatorControllerParameterType.Float))
                {
                    anim.SetFloat(AnimParam_MoveState, MoveState_Ground);
                }
            }
        }

        public static void SetSprite(UnitView unitView, SkyAssetPrefab spritePrefab)
        {
            // Re-applying the prefab already instantiated does nothing, so listeners and
            // onSpriteChanged fire only on a real change.
            if (unitView.anchorUnitSprite.IsHaveChild && spritePrefab == unitView.anchorUnitSprite.prefab)
            {
                return;
            }

            // Listeners come off the outgoing sprite before the anchor swaps it, so the old
            // instance no longer calls into this view.
            if (unitView.UnitSprite != null)
            {
                unitView.UnitSprite.EventClicked.RemoveListener(unitView.OnViewEventUnitClicked);
                unitView.UnitSprite.EventPressed.RemoveListener(unitView.OnPressed);
                unitView.UnitSprite.EventBeginDrag.RemoveListener(unitView.OnBeginDrag);
                unitView.UnitSprite.EventDrag.RemoveListener(unitView.OnDrag);
                unitView.UnitSprite.EventEndDrag.RemoveListener(unitView.OnEndDrag);
            }

            unitView.anchorUnitSprite.SetPrefab(spritePrefab);

            // When no UnitSprite results, no listeners are attached but onSpriteChanged still
            // fires.
            unitView.UnitSprite = unitView.anchorUnitSprite.AddOrGetChild<UnitSprite>();
            if (unitView.UnitSprite != null)
            {
                unitView.UnitSprite.Initialize(unitView);
                // Remove-then-add keeps exactly one subscription per event if the same sprite
                // instance is returned again.
                unitView.UnitSprite.EventClicked.RemoveListener(unitView.OnViewEventUnitClicked);
                unitView.UnitSprite.EventClicked.AddListener(unitView.OnViewEventUnitClicked);
                unitView.UnitSprite.EventPressed.RemoveListener(unitView.OnPressed);
                unitView.UnitSprite.EventPressed.AddListener(unitView.OnPressed);

                unitView.UnitSprite.EventBeginDrag.RemoveListener(unitView.OnBeginDrag);
                unitView.UnitSprite.EventBeginDrag.AddListener(unitView.OnBeginDrag);
                unitView.UnitSprite.EventDrag.RemoveListener(unitView.OnDrag);
                unitView.UnitSprite.EventDrag.AddListener(unitView.OnDrag);
                unitView.UnitSprite.EventEndDrag.RemoveListener(unitView.OnEndDrag);
                unitView.UnitSprite.EventEndDrag.AddListener(unitView.OnEndDrag);
            }

            unitView.onSpriteChanged?.Invoke();
        }

        public static void ResetFlipAndScale(UnitView unitView)
        {
            // Units without a HouseUnit are left untouched, since their facing has no source here.
            if (unitView == null || unitView.HouseUnit == null)
            {
                return;
            }

            // LookAt 등을 통해 Y축 회전해서 비정상적으로 flip된 것을 원상복구
            bool isFlipX = unitView.transform.parent != null && unitView.transform.parent.lossyScale.x < 0;
            // A mirrored parent (lossyScale.x < 0) sets local x scale to −1 so the two cancel;
            // e.g. parent −1 gives local −1 and a net +1, while an unmirrored parent gives local
            // 1. Facing then comes from HouseUnit.isFaceRight.
            unitView.transform.localScale = new Vector3(isFlipX ? -1 : 1, 1, 1);
            unitView.SetOrientation(isFaceRight: unitView.HouseUnit.isFaceRight);
        }
    }
}
