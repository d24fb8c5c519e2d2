namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Outfit levelling from shards (OutfitGardenAISubControllerExt).
    /// </summary>
    public class OutfitGardenAISubController : GardenAISubController
    {
        public void LvlUpOutfit(string outfitTemplateId) => OutfitGardenAISubControllerExt.LvlUpOutfit(this, context, outfitTemplateId);
    }
}
