/*
 * Builds unit, avatar and crop-in-planter GameObjects and hands them to RenderToUISubView, which
 * draws them into a UI anchor. Every render call passes a factory lambda that creates the object
 * when the sub view asks for it, and every call sets isOneUseRenderer. RenderCropWithPlanter
 * returns the uint id it gets from Render. RenderExisting and Unload take such an id to draw the
 * same render into another anchor or to release it.
 */
using UnityEngine;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.Util;

namespace Miraren.AdorableGarden.View
{
    public static class RenderObjectToUIUtil
    {
        public static void RenderUnit(BaseGame game, BaseGameView gameView, UIAnchor anchor, string unitTemplateId)
        {
            // A null UIAnchor renders nothing; otherwise AddOrGetChild supplies the
            // RenderToUITargetAnchor child that the overload below renders into.
            var childAnchor = anchor?.AddOrGetChild<RenderToUITargetAnchor>();
            if (childAnchor != null) {
                RenderUnit(game, gameView, childAnchor, unitTemplateId);
            }
        }
        public static void RenderUnit(BaseGame game, BaseGameView gameView, RenderToUITargetAnchor anchor, string unitTemplateId)
        {
            MetaManager.instance.view.GetSubView<RenderToUISubView>().Render(anchor, () => {
                // Avatars and neighbor avatars need the game's Avatar model to dress the sprite,
                // so they take this branch. If the template is not an AvatarUnitTemplate, the
                // factory falls through and returns null.
                if (UnitUtil.IsAvatar(unitTemplateId) || UnitUtil.IsNeighborAvatar(unitTemplateId)) {
                    var unitTemplate = UnitTemplate.GetUnitById(unitTemplateId) as AvatarUnitTemplate;
                    if (unitTemplate != null) {
                        var avatar = game.GetAvatarByUnitTemplateId(unitTemplateId);
                        var avatarSprite = unitTemplate.spritePrefab.Instantiate<AvatarSprite>();
                        avatarSprite.Initialize(game, gameView, avatar);
                        return avatarSprite.gameObject;
                    }
                } else {
                    var unitTemplate = UnitTemplate.GetUnitById(unitTemplateId);
                    if (unitTemplate != null) {
                        return unitTemplate.spritePrefab.Instantiate();
                    }
                }

                return null;
            }, isOneUseRenderer: true);
        }
        public static void RenderAvatar(BaseGame game, BaseGameView gameView, RenderToUITargetAnchor anchor, Model.Avatar avatar, bool isPreview)
        {
            // A null avatar returns before Render is called, so nothing is drawn into the anchor.
            if (avatar == null) { return; }
            MetaManager.instance.view.GetSubView<RenderToUISubView>().Render(anchor, () => {
                var unitTemplate = UnitTemplate.GetUnitById(avatar.templateId) as AvatarUnitTemplate;
                var avatarSprite = unitTemplate.spritePrefab.Instantiate<AvatarSprite>();
                avatarSprite.Initialize(game, gameView, avatar);

                // Enable Preview Layer
                var unitSprite = avatarSprite.GetComponent<UnitSprite>();
                // The Preview layer weight is 1 when isPreview is true and 0 otherwise, so the
                // same prefab serves both looks.
                var layerIndex = unitSprite.anim.GetLayerIndex("Preview");
                unitSprite.anim.SetLayerWeight(layerIndex, isPreview ? 1f : 0f);

                return avatarSprite.gameObject;
            }, isOneUseRenderer: true);
        }
        public static uint RenderCropWithPlanter(RenderToUITargetAnchor anchor, string gardenTemplateId, string cropTemplateId)
        {
            // Both templates are looked up at call time rather than inside the factory, and only
            // the first planter prefab of the garden is used.
            var gardenData = GardenTemplate.GetGardenTemplateById(gardenTemplateId);
            var planterPrefab = gardenData.planterPrefabs[0];

            var cropData = CropTemplate.GetCropById(cropTemplateId);
            var cropSpritePrefab = cropData.spritePrefab;

            return MetaManager.instance.view.GetSubView<RenderToUISubView>().Render(anchor, () => {
                var planterView = planterPrefab.Instantiate<PlanterView>();
                if (planterView != null) {
                    // The crop sprite prefab is set on the planter's crop anchor before AddChild,
                    // so the child is added from that prefab.
                    planterView.anchorCrop.SetPrefab(cropSpritePrefab);
                    planterView.anchorCrop.AddChild();

                    return planterView.gameObject;
                }

                return null;
            }, isOneUseRenderer: true);
        }
        public static bool RenderExisting(RenderToUITargetAnchor anchor, uint renderId)
        {
            return MetaManager.instance.view.GetSubView<RenderToUISubView>().RenderExisting(anchor, renderId);
        }
        public static bool Unload(uint renderId)
        {
            return MetaManager.instance.view.GetSubView<RenderToUISubView>().Unload(renderId);
        }
    }
}
