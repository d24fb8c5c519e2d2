/*
 * Forwards the quest controller's setup, first update, four-a-second tick and claim to
 * QuestAISubControllerExt, together with the controller and a garden context.
 */
using System;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The garden's current quest and its claim.
    /// </summary>
    public class QuestAISubController : GardenAISubController
    {
        public override void Initialize() => QuestAISubControllerExt.Initialize(this, context);
        /// <summary>
        /// OnFirstUpdate maps to the extension's FirstUpdate.
        /// </summary>
        public override void OnFirstUpdate(GardenLogicContext context) => QuestAISubControllerExt.FirstUpdate(this, context);
        public override void OnUpdateFourFPS(GardenLogicContext context, float deltaTime) => QuestAISubControllerExt.OnUpdateFourFPS(this, context, deltaTime);
        /// <summary>
        /// choiceIndex is passed on unchanged, and the outcome reaches the caller only as the bool
        /// given to doneCallback.
        /// </summary>
        public void ClaimQuest(int choiceIndex, Action<bool> doneCallback) => QuestAISubControllerExt.ClaimQuest(this, context, choiceIndex, doneCallback);
    }
}
