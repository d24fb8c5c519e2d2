/*
 * Decides when the login reward tutorial should start, then plays it. It triggers only while this
 * tutorial is incomplete, no other tutorial is current, and the special guest unit, found by
 * template id, is in its wait state. While running, it pauses the AI under this tutorial's id and
 * plays a dialog between the guest and the promoter. It then waits for the guest's confirm dialog
 * to close and opens the login reward overlay.
 */
using System.Collections;
using I2.Loc;
using System.Collections.Generic;
using Miraren.Analytics;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.AI
{
    public class TutorialAILoginRewardSubController : TutorialAISubController
    {
        public const string TUTORIAL_ID = "LoginReward";

        public override bool IsTrigger(GameLogicContext context)
        {
            if (context.game.tutorialManager.IsTutorialComplete(TUTORIAL_ID) == true)
            {
                return false;
            }

            // A current tutorial that is null, empty or "None" counts as no tutorial running; any
            // other id blocks the trigger.
            if (string.IsNullOrEmpty(context.game.tutorialManager.curTutorial) == false && context.game.tutorialManager.curTutorial != "None")
            {
                return false;
            }

            Unit erikaUnit = FindErika(context.game);
            if (erikaUnit == null)
            {
                return false;
            }

            // A unit with no state, or in any other state, does not trigger the tutorial.
            if (erikaUnit.unitState != null && erikaUnit.unitState is UnitStateErikaWait)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the first unit whose template id equals erikaSpecialUnitId from the settings, or
        /// null when the game returns no unit list or no unit matches.
        /// </summary>
        private Unit FindErika(CoreGame game)
        {
            IEnumerable<Unit> units = game.GetAllUnits();
            if (units == null)
            {
                return null;
            }

            foreach (Unit unit in units)
            {
                if (unit.templateId == CoreGameSettings.GetSettings().erikaSpecialUnitId)
                {
                    return unit;
                }
            }

            return null;
        }

        public override string GetTutorialId()
        {
            return TUTORIAL_ID;
        }

        protected override string GetNextTutorialId()
        {
            return "None";
        }

        public override IEnumerator ExecuteTutorial(GameLogicContext context)
        {
            TutorialSubViewController.StartInputLock();
            TutorialSubView tutorialView = context.view.GetSubView<TutorialSubView>();
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            MonoBehaviourSingleton<UIOverlayController>.instance.ClearOverlays();
            // Pauses the AI under this tutorial's id; the matching DecPauseLock is the last step,
            // after the login overlay is opened.
            context.ai.IncPauseLock(TUTORIAL_ID);
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, DialogSequence.Create(
                DialogMessage.Create("ErikaSpecialUnitData", UnitSpeechBubble.Position.Bottom, ScriptLocalization.Tutorial_LoginReward.A_MusicianQuestion),
                DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.Top, ScriptLocalization.Tutorial_LoginReward.B_PromoterAnswer),
                DialogMessage.Create("ErikaSpecialUnitData", UnitSpeechBubble.Position.Bottom, ScriptLocalization.Tutorial_LoginReward.C_MusicianMusic, ScriptLocalization.Tutorial_LoginReward.D_MusicianAboutMusic),
                DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.Top, ScriptLocalization.Tutorial_LoginReward.E_PromoterAgree),
                DialogMessage.Create("ErikaSpecialUnitData", UnitSpeechBubble.Position.Bottom, ScriptLocalization.Tutorial_LoginReward.F_MusicianHelpMe),
                DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.Top, ScriptLocalization.Tutorial_LoginReward.G_PromoterYes, ScriptLocalization.Tutorial_LoginReward.H_PromoterWait, ScriptLocalization.Tutorial_LoginReward.I_PromoterHeavy)
            ));
            SkyAssetPrefab asset = new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "units/specialguests/erika/prefabs", "SpecialGuestErikaConfirmDialog" });
            UIOverlay confirmDialog = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOrOpenOverlay<UIOverlay>(asset, null, true);
            // The input lock is released before the wait so the player can answer the confirm
            // dialog; the loop checks once per frame until it closes.
            TutorialSubViewController.EndInputLock();
            while (confirmDialog.isOpen)
            {
                yield return null;
            }
            asset = new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "shared/loginrewards/prefabs", "LoginRewardOverlay" });
            // Initialize receives the game and view before Open shows the overlay.
            LoginRewardOverlay loginOverlay = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<LoginRewardOverlay>(asset, null, true);
            loginOverlay.Initialize(context.game, context.view);
            loginOverlay.Open();
            context.ai.DecPauseLock(TUTORIAL_ID);
        }
    }
}
