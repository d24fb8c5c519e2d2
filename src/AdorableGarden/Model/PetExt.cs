/*
 * Reads and writes the outfit template id a pet wears in its transport, accessory and VFX slots;
 * any other slot value throws in both the setter and the getter.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using System;
using UnityEngine;

namespace Miraren.AdorableGarden.Model
{
  public static class PetExt
  {
    public static void SetPetOutfit ( Pet pet, PetOutfitSlot slot, string outfitTemplateId )
    {
      switch ( slot )
      {
        case PetOutfitSlot.TRANSPORT:
          pet.oTransportId = outfitTemplateId;
          break;
        case PetOutfitSlot.ACC:
          pet.oAccId = outfitTemplateId;
          break;
        case PetOutfitSlot.VFX:
          pet.oVfxId = outfitTemplateId;
          break;
        default:
          throw new UnityException( "[PetExt].SetOutfit: Unsupported Slot Type: " + slot );
      } // switch ( slot )
    }

    public static string GetPetOutfitBySlot ( Pet pet, PetOutfitSlot slot, bool isUnlockedOnly )
    {
      switch ( slot )
      {
        case PetOutfitSlot.TRANSPORT:
          // Unlocked-only callers get the stored transport id as is, which may be null; other
          // callers get a fixed default balloon template id when no transport is set.
          if ( isUnlockedOnly )
            return pet.oTransportId;
          return pet.oTransportId == null ? "TptBalloonRedPetOutfitTemplate" : pet.oTransportId;
        // Accessory and VFX ids come back as stored, possibly null, whatever isUnlockedOnly says.
        case PetOutfitSlot.ACC:
          return pet.oAccId;
        case PetOutfitSlot.VFX:
          return pet.oVfxId;
        default:
          throw new UnityException( "[PetExt].GetOutfitBySlot: Unsupported Slot Type: " + slot );
      } // switch ( slot )
    }

  } // class
} // namespace Miraren.AdorableGarden.Model
