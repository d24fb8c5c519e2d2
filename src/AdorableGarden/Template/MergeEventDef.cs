namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// A dated merge event, its theme and which of the theme's houses it uses.
    /// </summary>
    public partial class MergeEventDef : LiveEventDefBase<MergeEventDef>
    {
        public MergeEventType eventType;
        public int houseIndex;
    }
}
