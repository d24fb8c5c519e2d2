namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The house scene's AI controller.
    /// </summary>
    public class HouseGameAI : BaseGameAI
    {
    }
}
