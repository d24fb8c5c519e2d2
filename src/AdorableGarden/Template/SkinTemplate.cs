namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// A look a unit can wear in place of its template's own sprite.
    /// </summary>
    public partial class SkinTemplate : TemplateBase<SkinTemplate>
    {
        public SkyAssetPrefab spritePrefab;

        public static SkinTemplate GetById(string skinId)
        {
            return Find(skinId);
        }
    }
}
