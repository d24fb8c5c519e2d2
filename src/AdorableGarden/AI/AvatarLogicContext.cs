using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Context of the avatar creator: its AvatarGame, AvatarGameView and AI controller.
    /// </summary>
    public class AvatarLogicContext : LogicContext
    {
        public AvatarGame Game { get { return (AvatarGame)base.game; } }
        public AvatarGameView View { get { return (AvatarGameView)base.view; } }

        public AvatarLogicContext(AvatarGame game, AvatarGameView view, BaseGameAI ai) : base(game, view, ai)
        {
        }
    }
}
