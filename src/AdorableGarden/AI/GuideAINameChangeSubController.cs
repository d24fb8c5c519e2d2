/*
 * Prompts a player with no name yet to choose one. A speech dialog plays first, then a name-change
 * dialog opens with its close button and tap-to-close catcher hidden. IsTrigger requires an
 * unfinished guide, a name manager with an empty name and at least one credit, a displayed view
 * and no open overlay. It then gates on avatar stage, progress and quest index. OnDone marks the
 * guide completed so the prompt does not repeat.
 */
using System.Collections;
using UnityEngine;
using Miraren.View;
using Miraren.UI;
using Miraren.AdorableGarden.View;
using I2.Loc;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.Model;
using Miraren.Util.Config;

namespace Miraren.AdorableGarden.AI
{
    public class GuideAINameChangeSubController : GuideAISubController
    {
        public override string GetGuideId()
        {
            return "GuideNameChange";
        }

        public override bool IsTrigger(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            GardenTemplate tplGarden = GardenTemplate.GetGardenTemplateById(coreContext.Game.gardenTemplateId);
            if (coreContext.Game.guideManager.completedGuideIds.Contains(GetGuideId()))
            {
                return false;
            }
            // Checked before the name and credits are read below, which would otherwise
            // dereference null.
            if (coreContext.Game.auxNameManager == null)
            {
                return false;
            }
            if (string.IsNullOrEmpty(coreContext.Game.auxNameManager.name) == false)
            {
                return false;
            }
            if (coreContext.Game.auxNameManager.nameChangeCredits <= 0)
            {
                return false;
            }
            if (coreContext.View.IsViewDisplayed == false)
            {
                return false;
            }
            if (MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlayCount() > 0)
            {
                return false;
            }
            var avatarStage = coreContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.PLAYERSTATS_AVATAR_TURN);
            var avatarProg = coreContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.PLAYERSTATS_AVATAR_PROGRESS);
            var questIndex = coreContext.Game.GetQuestIndex();
            // Any stage above zero triggers at once. At stage 0 the prompt waits for progress of
            // exactly 3 and a quest index of at least 10, or 13 when the daily decor shop is
            // enabled. For example, stage 0, progress 3, quest 12 triggers only with the shop off.
            if (avatarStage > 0)
            {
                // 스테이지 2이상부터 시작.
                return true;
            }
            else
            {
                int avatarProgGoal = 3;
                int nextQuestIndex = 10;
                if (DailyDecorShopController.IsDecorShopEnabled())
                {
                    nextQuestIndex = 13;
                }

                // Progress must equal the goal exactly, so stage 0 with progress 2 or 4 falls
                // through to false.
                if (avatarStage == 0 && avatarProg == avatarProgGoal && questIndex >= nextQuestIndex)
                {
                    // 첫 3개 스테이지 끝나고 나옴.
                    return true;
                }
            }
            // Negative stages also end here, since the else branch requires stage 0.
            return false;
        }

        public override IEnumerator ExecuteGuide(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            var tutorialView = MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView;
            // Input is locked only while the speech dialog plays. It is released before the name
            // dialog opens.
            tutorialView.StartInputLock();
            yield return tutorialView.ShowSpeechDialog(
                houseContext.Game,
                houseContext.View,
                new DialogSequence(
                new DialogMessage[]
                {
                    new DialogMessage("AvatarYouUnitTemplate"
                        , UISpeechDialog.Position.LEFT
                        , ScriptLocalization.Guide_NameChange.A_NameChange
                    )
                })
            , true);

            // 넘어갔으면 닫아줌
            tutorialView.EndInputLock();

            var nameChangeDialog = UINameChangeDialogExt.OpenNameChangeDialog(coreContext.Game, coreContext.View);
            // Hiding the close button and the tap catcher removes both of those ways to dismiss
            // the dialog.
            nameChangeDialog.closeButton.gameObject.SetActive(false);

            // OverlayTapToClose may be absent. In that case `?.` yields null and the null check
            // skips this step.
            var tapCatcher = nameChangeDialog.GetComponent<OverlayTapToClose>()?.tapCatcher;
            if (tapCatcher != null)
            {
                tapCatcher.gameObject.SetActive(false);
            }
            // Polls every frame until the dialog closes. A null dialog ends the wait immediately.
            while (nameChangeDialog?.IsOpen == true)
            {
                yield return null;
            }
        }

        public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            coreContext.Game.guideManager.SetGuideCompleted(GetGuideId());
        }

    }
}
