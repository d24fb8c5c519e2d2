namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The decor catalog in the house: unlocking a decor for its catalog cost (CatalogHouseAISubControllerExt).
    /// </summary>
    public class CatalogHouseAISubController : HouseAISubController
    {
        public void ConsumeCostToUnlock(string houseDecorTemplateId) => CatalogHouseAISubControllerExt.ConsumeCostToUnlock(context, houseDecorTemplateId);
    }
}
