using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public partial class YardView
    {
        /// <summary>
        /// The template of the yard this view was made for.
        /// </summary>
        public string YardTemplateId { get; private set; }

        /// <summary>
        /// The yard sub view's entry once it has placed the view: it remembers the yard's template
        /// and runs the view's initialize with the yard game and view it was given.
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, string yardTemplateId)
        {
            YardTemplateId = yardTemplateId;
            OnInitialize((YardGame)game, (YardGameView)gameView);
        }
    }
}
