namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// Definition of an item that can be dropped in a room: its view and the UI over it.
    /// </summary>
    public class ItemTemplate : TemplateBase<ItemTemplate>
    {
        public SkyAssetPrefab viewPrefab;
        public SkyAssetPrefab uiPrefab;

        public static ItemTemplate GetItemById(string templateId)
        {
            return Find(templateId);
        }
    }

    /// <summary>
    /// Item template ids the code names.
    /// </summary>
    public enum CrateItemTemplateKey
    {
        CrateItemTemplate,
    }
}
