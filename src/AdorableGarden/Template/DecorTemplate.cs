namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// Definition of a yard decor: the sprite its decor slot shows and the thumbnail its upgrade button shows.
    /// </summary>
    public class DecorTemplate : TemplateBase<DecorTemplate>
    {
        public SkyAssetPrefab spritePrefab;
        public SkyAssetPrefab thumbnailPrefab;

        public static DecorTemplate GetById(string templateId)
        {
            return Find(templateId);
        }
    }
}
