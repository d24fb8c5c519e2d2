/*
 * Base for story definitions: the constructor fills the shared story fields and uses the concrete
 * class name as templateId, and the sealed TellStory wraps each subclass's dialog coroutine with
 * setup and teardown.
 */
using System.Collections;
using System.Collections.Generic;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.View;
using Miraren.Analytics;
using Miraren.UI;
using Miraren.View;

namespace Miraren.AdorableGarden.Template
{
    public abstract partial class LogicProjectStoryDef : StoryDef
    {
        public LogicProjectStoryDef(StringParamLoc title, LootChest[] unlockReq, LootChest[] rewards,
            string specialGuestId, LootChest[] previewReq = null)
        {
            templateId = GetType().Name;
            this.title = title;
            this.unlockReq = unlockReq;
            this.rewards = rewards;
            this.specialGuestId = specialGuestId;

            // A special guest id with no unit template only logs an error; construction continues.
            if (UnitTemplate.GetUnitById(specialGuestId) == null)
                SkyDebug.LogError("[StoryData] Constructor failed to find valid unitData");
        }

        public sealed override IEnumerator TellStory(LogicContext context)
        {
            var gardenGame = context.ai as GardenGameAI;

            var tutorialView = MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView;
            var storyView = MetaManager.instance.view.GetSubView<StorySubView>().StoryView;

            // The input lock, the "Story" pause lock (only when the AI is a GardenGameAI) and the
            // dimmer are taken before the dialogs and released after them, so input stays locked
            // and the pause lock held for the whole story.
            tutorialView.StartInputLock();
            gardenGame?.IncPauseLock("Story");
            var dim = storyView.CreateCutsceneDimmer();
            yield return TellStoryDialogsOnly(context, storyView, dim);

            var param = new KeyValuePair<string, object>((string)title, "End");
            SkyAnalyticsSubManager.LogCustomEvent("StoryPlay", param);

            dim?.RequestClose();
            gardenGame?.DecPauseLock("Story");
            tutorialView.EndInputLock();
        }
    
        protected abstract IEnumerator TellStoryDialogsOnly(LogicContext context, StoryView storyView,
            UIOverlay dimmer);
    }
}
