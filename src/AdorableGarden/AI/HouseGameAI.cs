namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The house scene's AI controller.
    /// </summary>
    public partial class HouseGameAI : BaseGameAI
    {
    }
}
