namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The yard's AI controller.
    /// </summary>
    public partial class YardGameAI : BaseGameAI
    {
    }
}
