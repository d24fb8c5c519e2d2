namespace Miraren.TravellersCafe.AI
{
    public abstract partial class TutorialAISubController
    {
        /// <summary>
        /// The id a tutorial names as its next one when no tutorial follows it; while it is current, no
        /// tutorial is running.
        /// </summary>
        public const string TUTORIAL_NONE = "None";
    }
}
