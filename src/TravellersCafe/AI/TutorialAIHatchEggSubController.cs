/*
 * Runs the hatch-egg tutorial when the sanctuary is unlocked, the first hatchery slot has unlocked
 * player decor, its state is an egg, and the player can pay every hatch requirement. The coroutine
 * holds an AI pause lock and an input lock, clears overlays, moves to the sanctuary, shows a
 * dialog, then guides taps on the hatchery and on its hatch button. Waits poll the front overlay
 * once per frame and call the egg sub-controller's OnUpdate directly. Input is released after the
 * hatch overlay closes, but the pause lock is held until no chest-opening view is in front. The
 * next tutorial id is "SummonFairy".
 */
namespace Miraren.TravellersCafe.AI
{

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Miraren.BattlePop;
using Miraren.Util;
using Miraren.UI.MetaUI;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.Analytics;
using I2.Loc;

//#########################################
//##   Tutorial Hatch Egg                          
//#########################################
public class TutorialAIHatchEggSubController : TutorialAISubController
{
  public const string TUTORIAL_ID = "HatchEgg";
	public override string GetTutorialId() { return TutorialAIHatchEggSubController.TUTORIAL_ID; }
  protected override string GetNextTutorialId() { return "SummonFairy"; }

  public override bool IsTrigger(GameLogicContext context)
  {
    CoreGameSettings coreGameSettings = CoreGameSettings.GetSettings();

    // Make sure egg tutorial hasn't been completed yet
    if (context.game.tutorialManager.IsTutorialComplete(GetTutorialId())) { return false; }

    // Make sure sanctuary is unlocked
    if (!context.game.IsRoomUnlocked(coreGameSettings.sanctuaryRoomId)) { return false; }

    // Make sure the hatchery with egg are unlocked
    DecorSlot eggDecorSlot = context.game.GetDecorSlot(coreGameSettings.sanctuaryHatchery1DecorSlotId);
    if (!eggDecorSlot.IsHasPlayerDecorUnlocked()) { return false; }

    // Make sure the slot has a required item with it.
    if (eggDecorSlot.decorSlotState == null) { return false; }
    // Any state type other than DecorSlotStateEgg blocks the trigger.
    if (!(eggDecorSlot.decorSlotState is DecorSlotStateEgg)) { return false; }
    bool canHatch = true;
    // Stops at the first requirement the player cannot cover. With an empty requirement list,
    // canHatch stays true and the tutorial can trigger.
    foreach (LootData.Chest req in (eggDecorSlot.decorSlotState as DecorSlotStateEgg).req)
    {
      if (context.game.IsHaveEnough(req) == false) { canHatch = false; break; }
    }
    if (!canHatch) { return false; }

    // We have reached here, so everything is satisfied.
    return true;
  }

  public override IEnumerator ExecuteTutorial(GameLogicContext context)
  {
    SkyAnalytics.LogTutorialStep(TutorialAIHatchEggSubController.TUTORIAL_ID, 1, "start");

    // Lock-out substates that might interfere
    context.ai.IncPauseLock(TUTORIAL_ID);
    TutorialSubView tutorialView = context.view.GetSubView<TutorialSubView>();
    HeadsUpDisplaySubView hudView = context.view.GetSubView<HeadsUpDisplaySubView>();
    CoreGameSettings coreGameSettings = CoreGameSettings.GetSettings();

    TutorialSubViewController.StartInputLock();

    // Overlays are cleared before the camera moves, so the front-overlay checks below start with
    // no overlay open.
    MonoBehaviourSingleton<UIOverlayController>.instance.ClearOverlays();

    // Re-position camera
    RoomsSubView roomsSubView = context.view.GetSubView<RoomsSubView>();
    context.game.SetCurRoomId(coreGameSettings.sanctuaryRoomId);
    while (roomsSubView.roomScroller.isScrolling) { yield return null; }

    yield return TutorialSubViewController.FullFigureDialog(
      context.game, context.view, tutorialView, DialogSequence.Create(
        DialogMessage.Create(
          "GodmotherStaffUnitData",
          UnitSpeechBubble.Position.RIGHT,
          ScriptLocalization.Tutorial_HatchEgg.A_GodmotherGoOn)
      ), true);

    DecorView hatcheryDecorView = context.view.GetDecorSlotView(coreGameSettings.sanctuaryHatchery1DecorSlotId);
    Func<UnityEngine.MonoBehaviour> hatcheryButton = delegate () {
      return hatcheryDecorView.selectableObj;
    };

    // Tap on hatchery
    yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, hatcheryButton, new TutorialSubViewController.TapHandOptions{
      offset = new Vector2(0f, 1.25f),
    }); 

    SanctuaryEggAISubController subController = context.ai.GetSubController<SanctuaryEggAISubController>();

    // Waits for the hatch overlay, calling the egg sub-controller's OnUpdate on each frame,
    // including the frame on which the loop finds the overlay.
    while (true)
    {
      Miraren.UI.MetaUI.UIOverlay overlayInFront = MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay();
      if (overlayInFront is SanctuaryHatchEggOverlay) { break; }
      subController.OnUpdate(Time.deltaTime);
      yield return null;
    }

    // The loop above exited only once the hatch overlay was in front, so this cast is expected to
    // be non-null.
    SanctuaryHatchEggOverlay hatchEggOverlay = MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() as SanctuaryHatchEggOverlay;
    Func<UnityEngine.MonoBehaviour> hatchEggButton = delegate () { return hatchEggOverlay.hatchButton; };

    yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, hatchEggButton);   

    // Wait for hatch overlay to close.
    while (true)
    {
      Miraren.UI.MetaUI.UIOverlay overlayInFront = MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay();
      if (overlayInFront is SanctuaryHatchEggOverlay == false) { break; }
      subController.OnUpdate(Time.deltaTime);
      yield return null;
    }

    // Input is unlocked before the chest wait, so the player can interact with the chest-opening
    // view.
    TutorialSubViewController.EndInputLock();

    // Wait for chest opening animation and story to complete to fully progress to next tutorial.
    while (true)
    {
      if (MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() is UIChestOpeningView == false) { break; }
      yield return null;
    }

    // The pause lock is released only after the chest view is gone, matching the IncPauseLock
    // taken at the start.
    context.ai.DecPauseLock(TUTORIAL_ID);
  }

}

} // End namespace
