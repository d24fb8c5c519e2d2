namespace Miraren.AdorableGarden.Template
{
    public partial class PetUnitTemplate
    {
        /// <summary>
        /// The outfits the pet prefers at its evolutions: the basic and premium accessory, the
        /// premium transport and the premium effect.
        /// </summary>
        public string prefAccBasicOutfitId;
        public string prefAccPremOutfitId;
        public string prefTpOutfitId;
        public string prefVfxOutfitId;

        /// <summary>
        /// The pet's sprites by tier, each tier with its colour options; option 0 is the default.
        /// </summary>
        public SkyAssetSprite[][] spritesByTier;

        /// <summary>
        /// The sprite of a tier in colour option opt. No option (-1) or an unknown one gives the
        /// tier's default, and an unknown tier gives null.
        /// </summary>
        public SkyAssetSprite GetSprite(int tier, int opt)
        {
            if (spritesByTier == null || tier < 0 || tier >= spritesByTier.Length || spritesByTier[tier] == null || spritesByTier[tier].Length == 0)
            {
                return null;
            }
            SkyAssetSprite[] options = spritesByTier[tier];
            return opt >= 0 && opt < options.Length ? options[opt] : options[0];
        }
    }
}
