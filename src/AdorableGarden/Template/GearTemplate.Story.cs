namespace Miraren.AdorableGarden.Template
{
    public partial class GearTemplate
    {
        public GearTags tags;
    }
}
