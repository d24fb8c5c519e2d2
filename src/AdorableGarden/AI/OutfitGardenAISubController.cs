namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Outfit levelling from shards (OutfitGardenAISubControllerExt).
    /// </summary>
    public class OutfitGardenAISubController : AISubController
    {
        public void LvlUpOutfit(string outfitTemplateId) => OutfitGardenAISubControllerExt.LvlUpOutfit(this, (GardenLogicContext)context, outfitTemplateId);
    }
}
