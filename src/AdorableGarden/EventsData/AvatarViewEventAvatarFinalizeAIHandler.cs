/*
 * Finishes avatar selection: copies the avatars into the meta save, switches the sky scene to
 * DrDee, and marks the AvatarSelectionEnd guide complete.
 */
using Miraren.AdorableGarden.AI;
using Miraren.Analytics;

namespace Miraren.AdorableGarden.EventsData
{
    public class AvatarViewEventAvatarFinalizeAIHandler : AvatarViewEventAIHandler
    {
        protected override void ExecuteInternal(AvatarLogicContext context, EventData myEventData)
        {
            var eventData = myEventData as ViewEventAvatarFinalizeData;

            context.Game.CopyAvatarsToMetaSaveGame();
            MetaManager.instance.skySceneManager.SetSkyScene(SkyScene.DrDee);

            //force complete here
            var guideManager = context.Game.guideManager;
            var guideId = "AvatarSelectionEnd";
            // The check keeps the id from being added twice and the tutorial completion from being
            // logged again on a repeat finalize.
            if (!guideManager.completedGuideIds.Contains(guideId))
            {
                guideManager.completedGuideIds.Add(guideId);
                SkyAnalyticsSubManager.LogTutorialCompleted(guideId);
            }
        }
    }
}
