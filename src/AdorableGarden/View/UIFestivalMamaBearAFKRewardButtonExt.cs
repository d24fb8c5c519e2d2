/*
 * Fills a reward button from a unit's AFK bear reward state: the reward amount, a progress bar of
 * the stored amount against its maximum, a full panel at 100 percent and a colour switch at 50
 * percent. Any other unit state hides the button.
 */
using Miraren.AdorableGarden.Model;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    public static class UIFestivalMamaBearAFKRewardButtonExt
    {
        public static void Initialize(BaseGame game, BaseGameView gameView, UIFestivalMamaBearAFKRewardButton rewardButton, long unitInstanceId)
        {
            var unit = game.GetUnit(unitInstanceId);
            if (unit.unitState is UnitStateFestAFKBearReward afkBearReward)
            {
                rewardButton.button.gameObject.SetActive(true);
                var reward = unit.unitState as UnitStateFestAFKBearReward;
                rewardButton.resourceInfo.Initialize(game, reward.specType, reward.cachedValue);
                // Divided in double precision. For example, cachedValue 30 of maxValue 60 gives
                // 0.5, which takes the high colour without the full panel, and 60 of 60 gives 1
                // and shows the full panel. A maxValue of zero gives infinity, or NaN when nothing
                // is cached, and NaN fails both comparisons.
                float progressValue = (float)((double)reward.cachedValue / reward.maxValue);
                rewardButton.progressBar.UpdateValue(progressValue);
                if (progressValue >= 1f)
                {
                    rewardButton.fullPanel.SetActive(true);
                }
                else
                {
                    rewardButton.fullPanel.SetActive(false);
                }
                foreach (var graphic in rewardButton.colorChangeGraphics)
                {
                    if (progressValue >= 0.5f)
                    {
                        graphic.SetColor(rewardButton.highValueColor);
                    }
                    else
                    {
                        graphic.SetColor(rewardButton.lowValueColor);
                    }
                }
            }
            else
            {
                rewardButton.button.gameObject.SetActive(false);
            }
        }
    }
}
