/*
 * Builds and updates a dressing room for two avatars: "You" at index 0 and "Partner" at index 1.
 * Initialize sets up each per-avatar outfit view and starts a coroutine that waits 0.4 s, then
 * asks the render sub view to render a prefab scene into avatarRenderTex. The render callback
 * creates or reuses each avatar's sprite, stores the sprite and pet info references on the view,
 * and sets up the pets. UpdateAvatarOutfit and UpdatePet read those stored references, so slot and
 * pet updates rely on the scene having been built.
 */
using System.Collections;
using System.Collections.Generic;
using Miraren.Util;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.EventsData;
using Miraren.UI;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class OutfitDressingRoomViewExt
    {
        public static void Initialize(BaseGame game, BaseGameView gameView, OutfitDressingRoomView dressingRoomView)
        {
            // The loop bound comes from the array length, while the other methods here hard-code
            // two avatars.
            for (int avatarIndex = 0; avatarIndex < dressingRoomView.avatarOutfitViews.Length; avatarIndex++)
            {
                var avatarOutfitView = dressingRoomView.avatarOutfitViews[avatarIndex];
                avatarOutfitView.Initialize(game, gameView, dressingRoomView.GetAvatarByIndex, avatarIndex);
            }

            // Create Renders
            dressingRoomView.StartCoroutine(InitializeAvatarScene(game, gameView, dressingRoomView));
        }
        
        public static void OnOutfitSlotUpdated(BaseGame game, BaseGameView gameView, OutfitDressingRoomView dressingRoomView, GearSlot slot)
        {
            // Both avatars are refreshed for any slot change.
            const int numAvatars = 2;
            for ( int i = 0; i < numAvatars; ++i )
            {
                UpdateAvatarOutfit(game, gameView, dressingRoomView, i, slot);
            }
        }

        public static void OnModelEventEquippedPetChanged(BaseGame game, BaseGameView gameView, OutfitDressingRoomView dressingRoomView, ModelEventEquippedPetChangedData eventData)
        {
            UpdatePet(game, gameView, dressingRoomView, eventData.avatarIndex);
        }
        
        public static void OnModelEventOwnedPetUpdated(BaseGame game, BaseGameView gameView, OutfitDressingRoomView dressingRoomView, ModelEventOwnedPetUpdatedData eventData)
        {
            // Finds the first of the two avatars whose equipped pet has the event's template id,
            // and updates only that avatar.
            for (int i = 0; i < 2; i++)
            {
                var avatar = game.avatarManager.GetByIndex(i);
                // The ?. lets a missing avatar be skipped instead of dereferenced.
                if (avatar?.GetPet() == eventData.templateId)
                {
                    UpdatePet(game, gameView, dressingRoomView, i);
                    break;
                }
            }
        }
        
        private static IEnumerator InitializeAvatarScene(BaseGame game, BaseGameView gameView, OutfitDressingRoomView dressingRoomView)
        {   
            // WaitForSeconds counts scaled time, so a lower Time.timeScale stretches this delay.
            yield return new WaitForSeconds(0.4f);
            
            var renderSubView = MetaManager.instance.view.GetSubView<RenderToUISubView>();
            // The lambda instantiates the render scene and returns its root GameObject;
            // anchorAvatarRender and avatarRenderTex are passed alongside it.
            renderSubView.Render(
                dressingRoomView.anchorAvatarRender,
                ()=>
                {
                    var renderPrefab = new SkyAssetPrefab(AssetLoadType.Addressable, "gardengame/gear/ui/prefabs", "GearCustomizeRenderScene");
                    
                    ObjectData renderData = renderPrefab.Instantiate<ObjectData>();
                    
                    // -- Set up and cache avatar units
                    const int numAvatars = 2;
                    for ( int i = 0; i < numAvatars; ++i )
                    {
                        var avatar = dressingRoomView.GetAvatarByIndex(i);
                        // Index 0 uses the "You" anchor and index 1 uses "Partner". The same split
                        // chooses the orientation and the stored sprite and pet info below.
                        string anchorKey = (i == 0) ? "You" : "Partner";
                        var avatarAnchor = renderData.GetData<Anchor>(anchorKey);

                        // The avatar prefab is set only when the anchor is empty, so an anchor
                        // that already holds a unit keeps it.
                        if ( !avatarAnchor.IsHaveChild )
                        {
                            AvatarUnitTemplate avatarTemplate = UnitTemplate.GetUnitById(avatar.templateId) as AvatarUnitTemplate;
                            avatarAnchor.SetPrefab(avatarTemplate.spritePrefab);
                        }
                        
                        var unitSprite = avatarAnchor.AddOrGetChild<UnitSprite>();
                        // The player avatar gets orientation true and the partner false.
                        unitSprite.SetOrientation(i == 0);

                        var avatarSprite = unitSprite.GetComponent<AvatarSprite>();
                        avatarSprite.Initialize(game, gameView, avatar);
                        
                        if ( i == 0 )
                        {
                            dressingRoomView.AvatarSpriteYou = avatarSprite;
                            dressingRoomView.PetInfoYou = renderData.GetData<UIPetInfo>("PetYou");
                        }
                        else
                        {
                            dressingRoomView.AvatarSpritePartner = avatarSprite;
                            dressingRoomView.PetInfoPartner = renderData.GetData<UIPetInfo>("PetPartner");
                        }
                        
                        // Runs after the PetInfo fields are assigned, because UpdatePet reads
                        // them.
                        UpdatePet(game, gameView, dressingRoomView, i);
                    }
                    
                    return renderData.gameObject;
                },
                true,
                dressingRoomView.avatarRenderTex);
        }
        
        private static void UpdateAvatarOutfit(
            BaseGame game, 
            BaseGameView gameView, 
            OutfitDressingRoomView dressingRoomView, 
            int avatarIndex, 
            GearSlot gearSlot)
        {
            // Any index other than 0 selects the partner's sprite.
            var avatarSprite = (avatarIndex == 0) ? dressingRoomView.AvatarSpriteYou : dressingRoomView.AvatarSpritePartner;
            avatarSprite.UpdateOutfit(game, gameView, gearSlot);
            dressingRoomView.avatarOutfitViews[avatarIndex].RefreshSlot(game, gameView, gearSlot);
        }

        private static void UpdatePet(BaseGame game, BaseGameView gameView, OutfitDressingRoomView dressingRoomView, int avatarIndex)
        {
            var avatar = dressingRoomView.GetAvatarByIndex(avatarIndex);
            
            // The pet slot in the outfit view is refreshed even when pets are locked or the avatar
            // is not a player avatar.
            dressingRoomView.avatarOutfitViews[avatarIndex].RefreshSlot(game, gameView, GearSlot.Pet);
            
            UIPetInfo petInfo = (avatarIndex == 0) ? dressingRoomView.PetInfoYou : dressingRoomView.PetInfoPartner;

            // A pet is shown only when pets are unlocked and the avatar is a player avatar;
            // otherwise the pet info is unloaded.
            if (AI.PetEventGardenAISubControllerExt.IsPetsUnlocked(game) && avatar.IsPlayerAvatar())
            {
                var petTemplateId = avatar.GetPet();
                var pet = game.petManager.GetPet(petTemplateId);
                if (petInfo != null)
                {
                    if (pet != null)
                    {
                        petInfo.Initialize(game, gameView, pet);
                        var unitSprite = petInfo.Find<UIPetInfoIcon>().GetUnitSprite();
                        unitSprite?.SetOrientation(avatarIndex == 0);
                        // Applies the pet info root's layer to its whole hierarchy, so every child
                        // object shares it.
                        petInfo.gameObject.SetLayerInHierarchy(petInfo.gameObject.layer);
                    }
                    else
                    {
                        // No owned pet was found for the equipped template id, so the pet display
                        // is cleared.
                        petInfo.Unload();
                    }
                }
            }
            else
            {
                petInfo?.Unload();
            }
        }
    }
}
