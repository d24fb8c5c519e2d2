using System.Linq;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// What the first-guest tutorial builds: the second table's slot is listed in the decor upgrade view, and its farm
    /// table is the player's first (free) build.
    /// </summary>
    public static class CafeTutorialStartTemplates
    {
        public static void Register()
        {
            DecorSlotData table2 = DecorSlotData.GetDecorSlotByTemplateId("CafeTable2DecorSlotData");
            table2.isUpgradeable = true;
            table2.decorTemplateIds = table2.decorTemplateIds.Append("CafeTable2FarmDecorData").ToArray();
            DecorData.Add(new DecorData("CafeTable2FarmDecorData", table2.templateId, true));
        }
    }
}
