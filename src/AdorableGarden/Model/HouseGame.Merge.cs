using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// HouseGame's join to the merge board logic (MergeHouseAISubControllerExt).
    /// </summary>
    public partial class HouseGame
    {
        public MergeItem MergeBoardCreateItem(string itemId, MergeSpawnContextBoard spawnContext, MergeItemStatus status = MergeItemStatus.Static, bool doAutoSelect = true) => MergeHouseAISubControllerExt.MergeBoardCreateItem(this, itemId, spawnContext, status, doAutoSelect);

        public string GetNextItemToSpawn(MergeGenItem genItem) => MergeHouseAISubControllerExt.GetNextItemToSpawn(this, genItem);
    }
}
