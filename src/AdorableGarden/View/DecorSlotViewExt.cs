/*
 * Shows the decor placed in a yard slot and swaps in temporary previews. Initialize displays the
 * slot's current decor. A preview event for this slot either replaces the displayed decor or, if
 * that decor is already shown, only replays its appear animation. Each display plays a trigger on
 * the sprite and spawns one level-up effect per sprite renderer, sized to the renderer's sprite
 * width.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using Miraren.Localize;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.EventsData;
using Miraren.Audio;
using Miraren.UI;
using Miraren.Util;

namespace Miraren.AdorableGarden.View
{
    public static class DecorSlotViewExt
    {
        public static void Initialize(YardGame game, YardGameView gameView, DecorSlotView decorSlotView, string decorSlotId, PlacementSettings placementSettings)
        {
            decorSlotView.IsPreviewing = false;

            var decorSlot = game.decorSlotsManager.GetDecorSlotById(decorSlotId);
            // A slot unknown to the manager passes a null decor id, which leaves the slot without
            // a decor sprite.
            SetDecor(gameView, decorSlotView, decorSlot?.curDecorId);
        }

        public static void OnUnload(YardGame game, YardGameView gameView, DecorSlotView decorSlotView)
        {
            decorSlotView.anchorDecorSprite.Unload();
            decorSlotView.DecorSprite = null;
        }

        public static void SetSprite(YardGame game, YardGameView gameView, DecorSlotView decorSlotView, SkyAssetPrefab spritePrefab)
        {
            if(spritePrefab != null)
            {
                decorSlotView.anchorDecorSprite.SetPrefab(spritePrefab);

                // AddOrGetChild reuses an existing child. DecorSprite ends up null when the prefab
                // has no DecorSprite component, and later orientation and animation calls then do
                // nothing.
                decorSlotView.DecorSprite = decorSlotView.anchorDecorSprite.AddOrGetChild<DecorSprite>();
                if(decorSlotView.DecorSprite != null)
                {
                    decorSlotView.DecorSprite.Initialize(decorSlotView);
                }
            }
            else
            {
                decorSlotView.anchorDecorSprite.RemoveChild();
            }
        }

        public static void SetOrientation(YardGame game, YardGameView gameView, DecorSlotView decorSlotView, bool isFacingRight)
        {
            decorSlotView.DecorSprite?.SetOrientation(isFacingRight);
        }

        public static void OnViewEventDecorPreviewRequested(YardGame game, YardGameView gameView, DecorSlotView decorSlotView, ViewEventDecorPreviewRequestedData eventData)
        {
            if(eventData.decorSlotId == decorSlotView.DecorSlotId)
            {
                // Asking to preview the decor already displayed doesn't reload the sprite or set
                // IsPreviewing; it only replays the animation.
                if(eventData.decorId != decorSlotView.DisplayDecorId)
                {
                    decorSlotView.IsPreviewing = true;
                    SetDecor(gameView, decorSlotView, eventData.decorId);
                }
                else
                {
                    PlayDecorAnim(gameView, decorSlotView);
                }
            }
        }

        private static void SetDecor(YardGameView gameView, DecorSlotView decorSlotView, string decorId)
        {
            var decorTemplate = DecorTemplate.GetById(decorId);
            // A missing template gives a null prefab, so the sprite child is removed rather than
            // left showing the old decor.
            var spritePrefab  = decorTemplate?.spritePrefab;

            decorSlotView.SetSprite(spritePrefab);
            // DisplayDecorId is the value the preview handler compares against. It is updated even
            // when no sprite could be shown.
            decorSlotView.DisplayDecorId = decorId;

            PlayDecorAnim(gameView, decorSlotView);
        }

        private static void PlayDecorAnim(YardGameView gameView, DecorSlotView decorSlotView)
        {
            if(decorSlotView.DecorSprite == null) return;

            decorSlotView.DecorSprite.anim.SetTrigger("Display");

            const float k_SpriteWidth = 160;

            var yardView = gameView.GetSubView<YardSubView>().YardView;

            foreach(var spriteRndr in decorSlotView.DecorSprite.spriteRndrs)
            {
                var sprite = spriteRndr?.sprite;
                if(sprite != null)
                {
                    var vfxObj = yardView.vfxDecorLevelUpPool.Get();
                    vfxObj.transform.position   = spriteRndr.transform.position;
                    // Effects are stretched only horizontally, relative to a 160-pixel-wide
                    // sprite. For example, a sprite rect 320 wide gives an x scale of 2.0, and one
                    // 80 wide gives 0.5.
                    vfxObj.transform.localScale = new Vector3(sprite.rect.size.x / k_SpriteWidth, 1.0f, 1.0f);
                }
            }
        }
    }
}
