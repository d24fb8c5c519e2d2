using I2.Loc;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Localize;

namespace Miraren.AdorableGarden.View
{
    ///
    /// Extension methods for YardPrestigeView.
    ///
    public static class YardPrestigeViewExt
    {
        ///
        /// Initiator of YardPrestigeView.
        ///
        public static void Initialize(YardGame game, YardGameView gameView, YardPrestigeView prestigeView)
        {
            var yardTemplate = YardTemplate.GetById(game.yardTemplateId);

            // The title shows the next level. For example, yardLvl 2 shows chapter 3.
            prestigeView.titleText.SetText(new StringParamLoc(ScriptLocalization.Prestige.ChapterTitle, game.yardLvl + 1, yardTemplate.name), true);
            prestigeView.thumbnailRndr.SetAndUpdateSprite(yardTemplate.yardThumbnail);

            // As on the HUD button, the yard must be fully upgraded with every decor chosen. When
            // it is not, the button is disabled and the hint shown.
            bool canPrestige = game.IsYardFullyUpgraded() && game.IsYardAllDecorsChosen();
            prestigeView.prestigeButton.buttonState = canPrestige ? UI.ButtonState.DEFAULT : UI.ButtonState.DISABLED;
            prestigeView.hintText.gameObject.SetActive(!canPrestige);

            var prestigeRewards = game.GetPrestigeRewards();
            // Release before refilling so that initializing again does not duplicate reward
            // entries.
            prestigeView.rewardsPool.ReleaseAll();
            foreach (var chest in prestigeRewards)
            {
                prestigeView.rewardsPool.Get<UIChestInfo>().Initialize(game, gameView, chest);
            }
        }

        public static void OnPrestigeButtonClick(YardGame game, YardGameView gameView, YardPrestigeView prestigeView)
        {
            // This only raises a view event; the prestige itself is up to the listeners. With no
            // listener, the click does nothing.
            gameView.ViewEventYardPrestigeRequested?.Invoke(EventDataPool.instance.GetViewEventYardPrestigeRequestedData());
        }
    }
}
