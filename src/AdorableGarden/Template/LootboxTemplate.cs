namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// Definition of a loot box: how many rolls an opening makes, the loot they roll and the
    /// guarantee after a run of misses; featured boxes name their featured items.
    /// </summary>
    public class LootboxTemplate : TemplateBase<LootboxTemplate>
    {
        public static LootboxTemplate GetLootboxTemplateById(string templateId)
        {
            return Find(templateId);
        }
    }
}
