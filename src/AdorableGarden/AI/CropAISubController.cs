namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Crop unlocks and level-ups paid in gold.
    /// </summary>
    public class CropAISubController : AISubController
    {
        public void ConsumeCostAndUnlockCrop(string cropTemplateId) => CropAISubControllerExt.ConsumeCostAndUnlockCrop(this, (GameLogicContext)context, cropTemplateId);
        public void ConsumeCostToLvlUpCrop(string cropTemplateId) => CropAISubControllerExt.ConsumeCostToLvlUpCrop(this, (GameLogicContext)context, cropTemplateId);
    }
}
