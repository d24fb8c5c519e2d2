namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// One yard feature's AI: YardGameAI makes one of each, keeps them in aiSubControllers and
    /// ticks them.
    /// </summary>
    public abstract class YardAISubController : AISubController
    {
        public new YardLogicContext context { get { return (YardLogicContext)base.context; } }
    }
}
