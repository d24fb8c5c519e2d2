/*
 * Builds the gear dressing room and keeps its avatar previews in step with equipment changes.
 * Initialize first sets up one gear slot view per avatar, then renders a scene with both avatars
 * into the view's render texture. The render callback stores the two preview sprites on the view
 * as AvatarSpriteYou and AvatarSpritePartner. A later gear-equipped model event reads those stored
 * sprites to redraw the changed slot, so the render callback must have run before such an event is
 * handled.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
namespace Miraren.AdorableGarden.View
{
    // Helper methods for AvatarDressingRoomView
    public static class AvatarDressingRoomViewExt
    {
        /// <summary>
        /// Each slot view gets the avatar lookup delegate and its own array position, so
        /// avatarGearViews[i] shows the avatar at index i.
        /// </summary>
        public static void Initialize(
        GardenGame game,
        GardenGameView gameView,
        AvatarDressingRoomView dressingRoomView)
        {
            for (int avatarIndex = 0; avatarIndex < dressingRoomView.avatarGearViews.Length; ++avatarIndex)
            {
                dressingRoomView.avatarGearViews[avatarIndex].Initialize(game, gameView, dressingRoomView.GetAvatarByIndex, avatarIndex);
            }
            // The scene is set up after the slot views, so the slot panels are filled before the
            // preview sprites exist.
            InitializeAvatarScene(game, gameView, dressingRoomView);
        }

        public static void OnModelEventGearEquipped(
            GardenGame game,
            GardenGameView gameView,
            AvatarDressingRoomView dressingRoomView,
            ModelEventGearEquippedData eventData)
        {
            UpdateAvatarGear(game, gameView, dressingRoomView, eventData.avatarIndex, eventData.slot);
        }

        ///////////////////////////////////////////////
        // Private

        private static void InitializeAvatarScene(
            GardenGame game,
            GardenGameView gameView,
            AvatarDressingRoomView dressingRoomView)
        {
            // Render gets a factory lambda that builds the scene and returns its root GameObject,
            // plus the target render texture.
            MetaManager.instance.view.GetSubView<RenderToUISubView>().Render(
                dressingRoomView.anchorAvatarRender,
                () =>
                {
                    SkyAssetPrefab prefabRenderScene = new SkyAssetPrefab(
                        AssetLoadType.Resources, "gardengame/gear/ui/prefabs", "GearCustomizeRenderScene");

                    ObjectData objectDataRenderScene = prefabRenderScene.Instantiate<ObjectData>();

                    // The scene is fixed at two avatars: index 0 goes on the "You" anchor and
                    // index 1 on the "Partner" anchor.
                    for (int avatarIndex = 0; avatarIndex < 2; ++avatarIndex)
                    {
                        Avatar avatar = dressingRoomView.GetAvatarByIndex(avatarIndex);

                        Anchor anchor = (avatarIndex == 0)
                            ? objectDataRenderScene.GetData<Anchor>("You")
                            : objectDataRenderScene.GetData<Anchor>("Partner");

                        // The avatar prefab is only placed when the anchor is empty, so a child
                        // already under the anchor is reused.
                        if (anchor.IsHaveChild == false)
                        {
                            AvatarUnitTemplate avatarTemplate = UnitTemplate.GetUnitById(avatar.templateId) as AvatarUnitTemplate;
                            anchor.SetPrefab(avatarTemplate.spritePrefab);
                        }

                        // Set avatar preview sprite
                        UnitSprite avatarSprite = anchor.AddOrGetChild<UnitSprite>();
                        // Index 0 gets orientation true and the partner gets false, so the two
                        // avatars are oriented differently.
                        avatarSprite.SetOrientation(avatarIndex != 0 ? false : true);
                        AvatarSprite avatarPreviewSprite = avatarSprite.GetComponent<AvatarSprite>();
                        avatarPreviewSprite.Initialize(game, gameView, avatar);
                        // Setting the "Preview" animator layer weight to 1 gives that layer its
                        // full effect on the sprite.
                        int layerIndex = avatarSprite.anim.GetLayerIndex("Preview");
                        avatarSprite.anim.SetLayerWeight(layerIndex, 1.0f);

                        // UpdateAvatarGear later picks between these two stored sprites, so they
                        // must be assigned here before any equip event arrives.
                        if (avatarIndex == 0)
                        {
                            dressingRoomView.AvatarSpriteYou = avatarPreviewSprite;
                        }
                        else
                        {
                            dressingRoomView.AvatarSpritePartner = avatarPreviewSprite;
                        }
                    }

                    return objectDataRenderScene.gameObject;
                },
                true,
                dressingRoomView.avatarRenderTex);
        }

        /// <summary>
        /// Any index other than 0 selects the partner sprite. The preview sprite is updated first,
        /// then the slot view at the same index is refreshed.
        /// </summary>
        private static void UpdateAvatarGear(
            GardenGame game,
            GardenGameView gameView,
            AvatarDressingRoomView dressingRoomView,
            int avatarIndex,
            GearSlot gearSlot)
        {
            // Update the preview sprite prefab
            var avatarSprite = avatarIndex == 0 ? dressingRoomView.AvatarSpriteYou : dressingRoomView.AvatarSpritePartner;
            avatarSprite.UpdateGear(game, gameView, gearSlot);

            // Refresh the slot view
            dressingRoomView.avatarGearViews[avatarIndex].RefreshSlot(game, gameView, gearSlot);
        }
    }
}
