namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The yard's AI controller.
    /// </summary>
    public class YardGameAI : BaseGameAI
    {
    }
}
