namespace Miraren.AdorableGarden.View
{
    public partial class HouseView
    {
        /// <summary>
        /// The house template the view shows (HouseTemplateId).
        /// </summary>
        public string TemplateId => HouseTemplateId;
    }
}
