/*
 * Puts the pet's outfit prefabs on a pet sprite, with one anchor per outfit part and slot.
 * Initialization refreshes every part's slot, and UpdateOutfit refreshes one slot. For a slot, the
 * pet's outfit ID is looked up in the outfit templates. A found prefab is instantiated under the
 * anchor and given the anchor's layer; otherwise the anchor's child is removed.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;

namespace Miraren.AdorableGarden.View
{
    public static class PetSpriteExt
    {
        /** Constructor, invoke in OnInitialize once and only once */
        public static void OnInitialize(BaseGame game, BaseGameView gameView, PetSprite petSprite)
        {
            // UpdateOutfitOnly matches by slot, so all parts that share a slot are refreshed
            // together on each call.
            foreach (var outfitPart in petSprite.outfitParts)
            {
                UpdateOutfitOnly(game, gameView, petSprite, outfitPart.slot);
            }
        }

        public static void UpdateOutfit(BaseGame game, BaseGameView gameView, PetSprite petSprite, PetOutfitSlot outfitSlot)
        {
            UpdateOutfitOnly(game, gameView, petSprite, outfitSlot);
        }

        static void UpdateOutfitOnly(BaseGame game, BaseGameView gameView, PetSprite petSprite, PetOutfitSlot outfitSlot)
        {
            var pet = petSprite.Pet;
            // With no pet set, nothing changes and existing outfit children stay.
            if (pet == null) return;
            foreach (var outfitPart in petSprite.outfitParts)
            {
                if (outfitPart.slot == outfitSlot)
                {
                    SkyAssetPrefab prefabToUse = null;
                    // IsShowUnlockedOutfitsOnly is passed to the pet's slot lookup, which picks
                    // the outfit ID it returns.
                    var outfit = PetOutfitTemplate.GetById(pet.GetPetOutfitBySlot(outfitPart.slot, petSprite.IsShowUnlockedOutfitsOnly));
                    if (outfit != null)
                    {
                        prefabToUse = outfit.viewPrefab;
                    }
                    if (prefabToUse != null)
                    {
                        outfitPart.anchor.SetPrefab(prefabToUse);
                        // The layer is set on the whole new hierarchy, so the outfit ends up on
                        // the same layer as its anchor.
                        outfitPart.anchor.AddChild().gameObject.SetLayerInHierarchy(outfitPart.anchor.gameObject.layer);
                    }
                    else
                    {
                        // A missing template or prefab clears the slot.
                        outfitPart.anchor.RemoveChild();
                    }
                }
            }
        }
    }
}
