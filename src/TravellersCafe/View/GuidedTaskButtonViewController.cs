/*
 * Drives the guided-task button. It is hidden when there is no task, shows a claim state when the
 * task is complete, and otherwise shows an icon, description and progress bar. A refresh rebuilds
 * from the view's stored task, and a click opens the task overlay. The two highlight methods only
 * fire animator triggers.
 */
using Miraren.TravellersCafe.Core;
using DG.Tweening;
using Miraren.TravellersCafe.Model;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.View
{
    public static class GuidedTaskButtonViewController
    {
        /// <summary>
        /// Visibility and completion are read from buttonView.GuidedTask, while icon, text and
        /// progress come from the guidedTask argument, so callers pass the view's own task, as
        /// OnRefresh does.
        /// </summary>
        public static void OnInitialize(CoreGame game, CoreGameView gameView, GuidedTaskButtonView buttonView, GuidedTask guidedTask)
        {
            if (buttonView.GuidedTask == null)
            {
                buttonView.panel.SetActive(false);
                return;
            }
            
            buttonView.panel.SetActive(true);
            if (buttonView.GuidedTask.IsComplete(game))
            {
                buttonView.completePanel.SetActive(true);
                buttonView.taskPanel.SetActive(false);
                // An IsCanClaim value of 1 puts the animator in its claim state; the incomplete
                // branch sets it back to 0.
                buttonView.anim.SetFloat("IsCanClaim", 1);
            }
            else
            {
                buttonView.completePanel.SetActive(false);
                buttonView.taskPanel.SetActive(true);
                buttonView.anim.SetFloat("IsCanClaim", 0);
                var guidedTaskController = GuidedTaskController.GetGuidedTaskController(guidedTask);
                // A resource thumbnail prefab is built on each call and passed to the task's
                // controller to frame the icon.
                var thumbnailPrefab = new SkyAssetPrefab(AssetLoadType.RESOURCE, new[] { "ui/shared/prefabs", "ThumbnailWatercolorEdge" });
                guidedTaskController.SetIcon(game, gameView, guidedTask, buttonView.anchorThumbnail, thumbnailPrefab);
                buttonView.taskText.SetText(guidedTaskController.GetDescription(game, guidedTask, true));
                buttonView.progressBar.UpdateMaxValue(0, guidedTask.maxProgress);
                // Example: maxProgress 5 and progress 3 give a bar at 3 of 5.
                buttonView.progressBar.UpdateValue(0, guidedTask.progress);
            }
        }

        public static void OnUnload(CoreGame game, CoreGameView gameView, GuidedTaskButtonView buttonView)
        {
            // Only the thumbnail anchor is unloaded here.
            buttonView.anchorThumbnail?.Unload();
        }

        public static void OnRefresh(CoreGame game, CoreGameView gameView, GuidedTaskButtonView buttonView)
        {
            OnInitialize(game, gameView, buttonView, buttonView.GuidedTask);
        }
        
        public static void OnButtonClick(CoreGame game, CoreGameView gameView, GuidedTaskButtonView buttonView)
        {
            var guidedTaskOverlay = UIOverlayController.instance?.CreateOverlay<GuidedTaskOverlay>(buttonView.guidedTaskOverlayPrefab);
            guidedTaskOverlay.Initialize(game, gameView, buttonView.GuidedTask);
            guidedTaskOverlay.Open();
        }

        public static void ShowHighlight(CoreGame game, CoreGameView gameView, GuidedTaskButtonView buttonView)
        {
            buttonView.anim.SetTrigger("Highlight");
        }

        public static void ShowSmallHighlight(CoreGame game, CoreGameView gameView, GuidedTaskButtonView buttonView)
        {
            buttonView.anim.SetTrigger("HighlightSmall");
        }
    }
}
