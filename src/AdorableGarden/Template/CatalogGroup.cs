namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// A named group of the catalog house's decor (id such as "CatalogValentine2026"). isOldFestival
    /// marks a festival whose decor the catalog may hide.
    /// </summary>
    public class CatalogGroup
    {
        public string id;
        public CatalogGroupType type;
        public string[] decorIds = new string[0];
        public bool isOldFestival;

        public bool Contains(string decorId)
        {
            return decorIds != null && System.Array.IndexOf(decorIds, decorId) >= 0;
        }
    }
}
