/*
 * Fills and tears down the render slots of a pet info icon. OnInitialize runs three setups, each
 * acting only on the slots the icon has: static sprites from the pet's template and its accessory
 * and effect outfits, a pet sprite rendered into a UI anchor through a render-to-UI source, and a
 * pet sprite instantiated under a world anchor. Both sprite paths share InitializePetSprite, which
 * initializes from the pet, or from the icon's template id when there is no pet, and applies the
 * pose as an animator layer weight. OnUnload unloads every slot that is present.
 */
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using Miraren.AdorableGarden.Template;
using UnityEngine;
using UnityEngine.Rendering;

namespace Miraren.AdorableGarden.View
{
    public static class UIPetInfoIconExt
    {
        /// <summary>
        /// Assumes UIPetInfo has valid content
        /// </summary>
        public static void OnInitialize(BaseGame game, BaseGameView gameView, UIPetInfoIcon infoIcon)
        {
            InitializeUIStaticIcon(game, gameView, infoIcon);
            InitializeWorldToUIIcon(game, gameView, infoIcon);
            InitializeWorldSprite(game, gameView, infoIcon);
        }

        public static void OnUnload(BaseGame game, BaseGameView gameView, UIPetInfoIcon infoIcon)
        {
            // Every slot is optional, so missing ones are skipped.
            infoIcon.iconRndr?.Unload();
            infoIcon.rndrBody?.Unload();
            infoIcon.rndrAcc?.Unload();
            infoIcon.rndrVfx?.Unload();
            infoIcon.anchorIcon?.Unload();
            infoIcon.anchorSprite?.Unload();
        }

        private static SkyAssetPrefab GetPetSpritePrefab(Pet pet)
        {
            // The as-cast yields null when the looked-up template is missing or is not a
            // PetUnitTemplate, and the null-conditional then returns a null prefab.
            PetUnitTemplate petUnitTemplate = UnitTemplate.GetUnitById(pet?.templateId) as PetUnitTemplate;
            return petUnitTemplate?.GetSpritePrefab(pet);
        }

        /// <summary>
        /// Static sprites need both a pet and a PetUnitTemplate; without either, no renderer is
        /// touched. The icon and body renderers receive the same sprite chosen by tier and opt.
        /// </summary>
        private static void InitializeUIStaticIcon(BaseGame game, BaseGameView gameView, UIPetInfoIcon infoIcon)
        {
            Pet pet = infoIcon.Pet;
            if (pet == null)
            {
                return;
            }

            PetUnitTemplate petUnitTemplate = UnitTemplate.GetUnitById(pet?.templateId) as PetUnitTemplate;
            if (petUnitTemplate == null)
            {
                return;
            }

            var spriteAsset = petUnitTemplate.GetSprite(pet.tier, pet.opt);
            infoIcon.iconRndr?.SetAndUpdateSprite(spriteAsset);
            infoIcon.rndrBody?.SetAndUpdateSprite(spriteAsset);
            if (infoIcon.rndrAcc != null)
            {
                var template = PetOutfitTemplate.GetById(pet.GetPetOutfitBySlot(PetOutfitSlot.ACC, true));
                // When no outfit template is found, a null sprite is passed to the renderer.
                infoIcon.rndrAcc.SetAndUpdateSprite(template?.iconSprite);
            }

            if (infoIcon.rndrVfx != null)
            {
                var template = PetOutfitTemplate.GetById(pet.GetPetOutfitBySlot(PetOutfitSlot.VFX, true));
                infoIcon.rndrVfx.SetAndUpdateSprite(template?.iconSprite);
            }
        }

        private static void InitializeWorldToUIIcon(BaseGame game, BaseGameView gameView, UIPetInfoIcon infoIcon)
        {
            if (infoIcon.anchorIcon != null)
            {
                // An existing render source on the anchor's target is reused by swapping in the
                // new sprite object; otherwise a fresh render is started through the sub-view with
                // a factory that returns the sprite's game object.
                SkyAssetPrefab spritePrefab = GetPetSpritePrefab(infoIcon.Pet);
                var petSprite = spritePrefab?.Instantiate<PetSprite>();
                if (petSprite != null)
                {
                    InitializePetSprite(game, gameView, infoIcon, petSprite);

                    RenderToUISource source = infoIcon.anchorIcon.Target?.Source;
                    if (source != null)
                    {
                        source.SetRenderObj(petSprite.gameObject);
                    }
                    else
                    {
                        MetaManager.instance.view.GetSubView<RenderToUISubView>().Render(infoIcon.anchorIcon, () => petSprite?.gameObject);
                    }
                }
                else
                {
                    SkyDebug.LogError($"[{nameof(UIPetInfoIconExt)}].OnInitialize PetSprite cannot be instantiated");
                }
            }
        }

        /// <summary>
        /// Only acts when the icon has a world sprite anchor.
        /// </summary>
        public static void InitializeWorldSprite(BaseGame game, BaseGameView gameView, UIPetInfoIcon infoIcon)
        {
            if (infoIcon.anchorSprite != null)
            {
                InstantiatePetSprite(game, gameView, infoIcon);
            }
        }

        /// <summary>
        /// Gives the anchor the pet's prefab, takes its PetSprite child and initializes it. Returns
        /// null with a warning when no prefab is found.
        /// </summary>
        private static PetSprite InstantiatePetSprite(BaseGame game, BaseGameView gameView, UIPetInfoIcon infoIcon)
        {
            SkyAssetPrefab spritePrefab = GetPetSpritePrefab(infoIcon.Pet);
            if (spritePrefab == null)
            {
                SkyDebug.LogWarning($"[{nameof(UIPetInfoIconExt)}].{nameof(InstantiatePetSprite)} Null prefab");
                return null;
            }

            infoIcon.anchorSprite.SetPrefab(spritePrefab);
            var petSprite = infoIcon.anchorSprite.AddOrGetChild<PetSprite>();
            InitializePetSprite(game, gameView, infoIcon, petSprite);

            return petSprite;
        }

        /// <summary>
        /// With a pet, the sprite initializes from the pet itself; without one, it uses the icon's
        /// template id and passes true for any pose other than DEFAULT. A SortingGroup is ensured
        /// on the sprite. ADOPT sets the Preview layer weight to 1 and STATIC sets the Static layer
        /// weight to 1; other poses leave the layers unchanged.
        /// </summary>
        private static PetSprite InitializePetSprite(BaseGame game, BaseGameView gameView, UIPetInfoIcon infoIcon, PetSprite petSprite)
        {
            Pet pet = infoIcon.Pet;
            if (pet == null)
            {
                petSprite.Initialize(game, gameView, infoIcon.TemplateId, infoIcon.pose != UIPetInfoIcon.Pose.DEFAULT);
            }
            else
            {
                petSprite.Initialize(game, gameView, pet, true);
            }

            petSprite.GetOrAddComponent<SortingGroup>();

            var animator = petSprite.GetComponent<UnitSprite>()?.anim;
            if (animator != null)
            {
                switch (infoIcon.pose)
                {
                    case UIPetInfoIcon.Pose.ADOPT:
                        {
                            int adoptLayer = animator.GetLayerIndex("Preview");
                            animator.SetLayerWeight(adoptLayer, 1f);
                            break;
                        }
                    case UIPetInfoIcon.Pose.STATIC:
                        {
                            int staticLayer = animator.GetLayerIndex("Static");
                            animator.SetLayerWeight(staticLayer, 1f);
                            break;
                        }
                }
            }

            return petSprite;
        }

        /// <summary>
        /// Only icons with a world sprite anchor are supported; any other icon, including a null
        /// one, logs an error and gets null.
        /// </summary>
        public static UnitSprite GetUnitSprite(UIPetInfoIcon infoIcon)
        {
            if (infoIcon?.anchorSprite != null)
            {
                return infoIcon.anchorSprite.GetChild<UnitSprite>();
            }
            else
            {
                SkyDebug.LogError($"[{nameof(UIPetInfoIconExt)}].GetUnitSprite Not supported");
                return null;
            }

        }



    }
}
