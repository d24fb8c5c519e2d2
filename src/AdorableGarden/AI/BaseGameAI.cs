using Miraren.AdorableGarden.Buff;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// A game scene's AI controller: it owns the buffs and ticks them.
    /// </summary>
    public class BaseGameAI
    {
        public BuffManager buffManager = new BuffManager();
    }
}
