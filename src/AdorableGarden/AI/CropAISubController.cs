namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Crop unlocks and level-ups paid in gold.
    /// </summary>
    public class CropAISubController : GardenAISubController
    {
        public void ConsumeCostAndUnlockCrop(string cropTemplateId) => CropAISubControllerExt.ConsumeCostAndUnlockCrop(this, context, cropTemplateId);
        public void ConsumeCostToLvlUpCrop(string cropTemplateId) => CropAISubControllerExt.ConsumeCostToLvlUpCrop(this, context, cropTemplateId);
    }
}
