using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren;
using System.Collections;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIDailyStreakView; UIDailyStreakViewExt holds its logic.
    /// </summary>
    public class UIDailyStreakView : UIOverlay
    {
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIDailyStreakViewExt.Initialize(game, gameView, this);
        }

        public override void OnOpen() => UIDailyStreakViewExt.OnOpen(game, gameView, this);

        public void OnContinueButtonClick() => UIDailyStreakViewExt.OnContinueButtonClick(game, gameView, this);

        public void OnStartOverButtonClick() => UIDailyStreakViewExt.OnStartOverButtonClick(game, gameView, this);

        public void OnRepairButtonClick() => UIDailyStreakViewExt.OnRepairButtonClick(game, gameView, this);

        public void OnUseChargeButtonClick() => UIDailyStreakViewExt.OnUseChargeButtonClick(game, gameView, this);

        public void OnModelEventDailyStreakChanged(EventsData.ModelEventDailyStreakChangedData eventData) => UIDailyStreakViewExt.OnModelEventDailyStreakChanged(game, gameView, this, eventData);
    }
}
