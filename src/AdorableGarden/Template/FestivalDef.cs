namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// A dated festival and its theme.
    /// </summary>
    public class FestivalDef : LiveEventDefBase<FestivalDef>
    {
        public FestivalType eventType;
    }
}
