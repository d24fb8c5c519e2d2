using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    public partial class UIChallengeDesignView
    {
        /// <summary>
        /// The pool of required decor tags shown by the requirements part of the view's info panel.
        /// </summary>
        public UIObjectPool requireDecorPool => challengeInfo?.Find<UIChallengeInfoRequirements>()?.requireDecorPool;
    }
}
