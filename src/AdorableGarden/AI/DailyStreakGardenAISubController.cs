/*
 * Holds the daily streak's state fields and forwards every hook, the day roll-over, both repairs
 * and the restart to DailyStreakGardenAISubControllerExt, which reads and writes those fields.
 * Each method takes its context from the caller.
 */
namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The daily streak's AI: resolves day roll-overs and repairs (DailyStreakGardenAISubControllerExt).
    /// </summary>
    public class DailyStreakGardenAISubController : GardenAISubController
    {
        /// <summary>
        /// These four fields are this controller's only state. They start at their defaults of
        /// false and 0.
        /// </summary>
        public bool isInit;
        public long nextDayBoundaryUtcSec;
        public bool isAdvancePopupPending;
        public bool isBreakPopupShownThisSession;

        public override void OnFirstUpdate(GardenLogicContext context) => DailyStreakGardenAISubControllerExt.OnFirstUpdate(this, context);

        public override void OnUpdateFourFPS(GardenLogicContext context, float deltaTime) => DailyStreakGardenAISubControllerExt.OnUpdateFourFPS(this, context, deltaTime);

        public override void OnApplicationResume(GardenLogicContext context) => DailyStreakGardenAISubControllerExt.OnApplicationResume(this, context);

        /// <summary>
        /// The bool results of this call and of both repairs come straight from the Ext.
        /// </summary>
        public bool ResolveDayRollOver(GardenLogicContext context) => DailyStreakGardenAISubControllerExt.ResolveDayRollOver(this, context);

        public bool RepairWithGems(GardenLogicContext context) => DailyStreakGardenAISubControllerExt.RepairWithGems(this, context);

        public bool RepairWithCharge(GardenLogicContext context) => DailyStreakGardenAISubControllerExt.RepairWithCharge(this, context);

        public void StartOver(GardenLogicContext context) => DailyStreakGardenAISubControllerExt.StartOver(this, context);
    }
}
