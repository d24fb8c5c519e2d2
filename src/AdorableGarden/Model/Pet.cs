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
        public string name;
        /// <summary>
        /// Evolutions so far, and the colour option picked (-1 for none).
        /// </summary>
        public int tier;
        public int opt = -1;

        public static Pet CreateNew(string templateId, int tier, int opt)
        {
            return new Pet { templateId = templateId, tier = tier, opt = opt };
        }

        public static Pet CreateClone(Pet pet)
        {
            Pet clone = new Pet();
            pet.CopyTo(clone);
            return clone;
        }

        public void CopyTo(Pet other)
        {
            other.templateId = templateId;
            other.oTransportId = oTransportId;
            other.oAccId = oAccId;
            other.oVfxId = oVfxId;
            other.name = name;
            other.tier = tier;
            other.opt = opt;
        }

        /// <summary>
        /// True when the other pet looks and is named the same in every respect.
        /// </summary>
        public bool IsSame(Pet other)
        {
            return other != null && templateId == other.templateId && oTransportId == other.oTransportId && oAccId == other.oAccId
                && oVfxId == other.oVfxId && name == other.name && tier == other.tier && opt == other.opt;
        }

        public void SetPetOutfit(PetOutfitSlot slot, string outfitTemplateId) => PetExt.SetPetOutfit(this, slot, outfitTemplateId);
        public string GetPetOutfitBySlot(PetOutfitSlot slot, bool isUnlockedOnly) => PetExt.GetPetOutfitBySlot(this, slot, isUnlockedOnly);
    }

    public enum PetOutfitSlot
    {
        TRANSPORT,
        ACC,
        VFX,
        HAT,
        BODY,
        Transport = TRANSPORT,
        Accessory = ACC,
        hat = HAT,
        outfit = BODY,
        clothes = BODY,
    }
}
