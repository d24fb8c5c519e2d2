namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// A pet the player owns, with the outfit worn in each slot.
    /// </summary>
    public class Pet
    {
        public string templateId;
        public string oTransportId;
        public string oAccId;
        public string oVfxId;

        public void SetPetOutfit(PetOutfitSlot slot, string outfitTemplateId) => PetExt.SetPetOutfit(this, slot, outfitTemplateId);
        public string GetPetOutfitBySlot(PetOutfitSlot slot, bool isUnlockedOnly) => PetExt.GetPetOutfitBySlot(this, slot, isUnlockedOnly);
    }

    public enum PetOutfitSlot
    {
        TRANSPORT,
        ACC,
        VFX,
    }
}
