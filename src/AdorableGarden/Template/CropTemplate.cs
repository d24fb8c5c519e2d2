namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// Definition of a crop: its name, its sprite prefab and its icon.
    /// </summary>
    public class CropTemplate : TemplateBase<CropTemplate>
    {
        public string name;
        public SkyAssetPrefab spritePrefab;
        public SkyAssetSprite iconSprite;

        public static CropTemplate GetCropById(string templateId)
        {
            return Find(templateId);
        }
    }
}
