using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The daily streak's join to the streak rules (DailyStreakGardenAISubControllerExt).
    /// </summary>
    public partial class DailyStreakManager
    {
        public int GetBrokenFromStreakDay() => DailyStreakGardenAISubControllerExt.GetBrokenFromStreakDay(this);

        public int GetCurrentGoldProfitPct() => DailyStreakGardenAISubControllerExt.GetCurrentGoldProfitPct(this);
    }
}
