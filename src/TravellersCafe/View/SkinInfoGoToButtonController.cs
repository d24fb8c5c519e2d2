/*
 * Handles the go-to button on a skin info view. It clears all overlays, then runs a coroutine that
 * guides the player first to the staff that owns the skin, then to the skin tab, then to the
 * skin's cell, showing tutorial arrows along the way. Each wait ends after 10 seconds, or when the
 * staff info view closes or is no longer in front, or when the player acts by switching tab,
 * opening a skin info view or scrolling.
 */
using UnityEngine;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.Model;
using Miraren.UI.MetaUI;
using System.Collections;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;

namespace Miraren.TravellersCafe.View {
public static class SkinInfoGoToButtonController
{
    public static void OnInitialize(CoreGame game, SkinInfoGoToButton infoButton, string skinId)
    {
    }
    
    public static void OnButtonClick(CoreGame game, CoreGameView gameView, SkinInfoGoToButton infoButton) {
        string skinId = infoButton.TemplateId;
        MonoBehaviourSingleton<UIOverlayController>.instance.ClearOverlays();
        // The coroutine runs on gameView rather than on the button's own object.
        gameView.StartCoroutine(HandleGoTo(game, gameView, skinId));
    }

    private static IEnumerator HandleGoTo(CoreGame game, CoreGameView gameView, string skinId) {
        SkinData skinData = SkinData.GetSkinDataById(skinId);
        if (skinData == null) {
            yield break;
        }

        // After the guide, the front overlay has to be an open StaffInfoView, or the coroutine
        // stops.
        yield return GuidedTaskHireStaffController.HandleGuideToStaff(game, gameView, skinData.staffTemplateId);

        StaffInfoView staffInfoView = MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() as StaffInfoView;
        if (staffInfoView?.isOpen != true) {
            yield break;
        }

        float elapsedTime = 0f;
        var tutorialView = gameView.GetSubView<TutorialSubView>();
        // The tab at index 1 is treated as the skin panel.
        int skinPanelIndex = 1;

        // Open the tab
        if (staffInfoView.tabWidget.currentIndex != skinPanelIndex) {
            var toggle = staffInfoView.tabWidget.tabBar.GetTabToggle(skinPanelIndex);
            TutorialSubViewController.DisplayArrow(tutorialView, toggle.transform, staffInfoView.transform);

            // Wait until the panel is opened.
            elapsedTime = 0f;
            // The arrow stays on the tab toggle for up to 10 s, as long as the staff view is open
            // and in front and the tab has not been switched.
            while (elapsedTime <= 10f && staffInfoView?.isOpen == true && 
                MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() is StaffInfoView &&
                staffInfoView.tabWidget.currentIndex != skinPanelIndex)
            {
                yield return null;
                elapsedTime += Time.deltaTime;
            }
        }
        // Arrows are cleared whether the tab switched or the wait ended some other way.
        TutorialSubViewController.StopArrows(tutorialView);

        // Failed to open the tab
        if (elapsedTime > 10f) {
            yield break;
        }

        // Scroll to the skin.
        yield return staffInfoView.skinScroller.WaitForInitializeDone();
        SkinManageCellView skinCellView = null;
        // Calls ScrollTo again every frame until it returns the cell for the skin.
        while (skinCellView == null) {
            skinCellView = staffInfoView.skinScroller.ScrollTo(skinId);
            yield return null;
        }

        // The starting position is recorded so that any scroll by the player ends the arrow wait
        // below.
        float startScrollPos = staffInfoView.skinScroller.scroller.ScrollPosition;

        TutorialSubViewController.DisplayArrow(tutorialView, skinCellView.button.transform);

        elapsedTime = 0f;
        // The arrow stays on the skin cell until 10 s pass, the staff view closes, a SkinInfoView
        // comes to the front, or the scroll position changes.
        while (elapsedTime <= 10f && staffInfoView?.isOpen == true &&
            (MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() is SkinInfoView) == false &&
            MathUtil.NearlyEquals(startScrollPos, staffInfoView.skinScroller.scroller.ScrollPosition))
        {
            yield return null;
            elapsedTime += Time.deltaTime;
        }
        TutorialSubViewController.StopArrows(tutorialView);

    }
}

}
