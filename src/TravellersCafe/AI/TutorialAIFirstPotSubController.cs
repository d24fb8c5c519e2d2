/*
 * Runs the first-pot tutorial once the sanctuary room is unlocked, the tutorial is not yet
 * complete, and the first sanctuary pot with unlocked player decor is ready to grow. IsTrigger and
 * ExecuteTutorial share GetDecorSlotPotIdWithDecor, so both act on the same pot as long as slot
 * state has not changed in between. The coroutine holds an AI pause lock and an input lock while
 * it walks the player through planting sugar, speeding it up with an ad-skip ticket, harvesting,
 * and opening the decor upgrade menu to a preselected maker decor. Each step waits by polling the
 * front overlay once per frame, and some of those waits call the pot sub-controller's OnUpdate
 * directly. It ends by releasing both locks, starting a story, and waiting for that story to
 * finish.
 */
namespace Miraren.TravellersCafe.AI
{

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Miraren.Util;
using Miraren.BattlePop;
using Miraren.UI.MetaUI;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.Analytics;
using I2.Loc;

//#########################################
//##   Tutorial First Pot                        
//#########################################
public class TutorialAIFirstPotSubController : TutorialAISubController
{
  public const string TUTORIAL_ID = "FirstPot";

  public override string GetTutorialId() { return TUTORIAL_ID; }
  /// <summary>
  /// Returns the string "None" rather than null as the next tutorial id.
  /// </summary>
  protected override string GetNextTutorialId() { return "None"; }

  /// <summary>
  /// The checks run in order and return false at the first that fails, so a completed tutorial
  /// never reads any slot state.
  /// </summary>
  public override bool IsTrigger(GameLogicContext context)
  {
    CoreGameSettings coreGameSettings = CoreGameSettings.GetSettings();
    if (context.game.tutorialManager.IsTutorialComplete(GetTutorialId())) { return false; }
    if (!context.game.IsRoomUnlocked(coreGameSettings.sanctuaryRoomId)) { return false; }
    string decorSlotPotId = GetDecorSlotPotIdWithDecor(context);
    if (string.IsNullOrEmpty(decorSlotPotId)) { return false; }
    DecorSlot decorSlot = context.game.GetDecorSlot(decorSlotPotId);
    // This parses as (state is DecorSlotStateCanGrow) == false, so a null state or any other state
    // type blocks the trigger.
    if (decorSlot.decorSlotState is DecorSlotStateCanGrow == false) { return false; }
    return true;
  }

  /// <summary>
  /// Checks pots 1 to 4 in fixed order and returns the id of the first slot whose player decor is
  /// unlocked. For example, if only pots 2 and 3 qualify, pot 2's id is returned. Returns null when
  /// none qualify, which IsTrigger treats as no trigger.
  /// </summary>
  string GetDecorSlotPotIdWithDecor(GameLogicContext context)
  {
    CoreGameSettings coreGameSettings = CoreGameSettings.GetSettings();
    if (context.game.GetDecorSlot(coreGameSettings.sanctuaryPot1DecorSlotId).IsHasPlayerDecorUnlocked()) { return coreGameSettings.sanctuaryPot1DecorSlotId; }
    if (context.game.GetDecorSlot(coreGameSettings.sanctuaryPot2DecorSlotId).IsHasPlayerDecorUnlocked()) { return coreGameSettings.sanctuaryPot2DecorSlotId; }
    if (context.game.GetDecorSlot(coreGameSettings.sanctuaryPot3DecorSlotId).IsHasPlayerDecorUnlocked()) { return coreGameSettings.sanctuaryPot3DecorSlotId; }
    if (context.game.GetDecorSlot(coreGameSettings.sanctuaryPot4DecorSlotId).IsHasPlayerDecorUnlocked()) { return coreGameSettings.sanctuaryPot4DecorSlotId; }
    return null;
  }

  public override IEnumerator ExecuteTutorial(GameLogicContext context)
  {
    SkyAnalytics.LogTutorialStep(TutorialAIFirstPotSubController.TUTORIAL_ID, 1, "start");

    // The pause lock is keyed by TUTORIAL_ID and is released by the matching DecPauseLock near the
    // end, before the story starts.
    context.ai.IncPauseLock(TUTORIAL_ID);
    TutorialSubView tutorialView = context.view.GetSubView<TutorialSubView>();
    HeadsUpDisplaySubView hudView = context.view.GetSubView<HeadsUpDisplaySubView>();
    CoreGameSettings coreGameSettings = CoreGameSettings.GetSettings();

    TutorialSubViewController.StartInputLock();

    RoomsSubView roomsSubView = context.view.GetSubView<RoomsSubView>();
    // Switches to the sanctuary room, then waits until the room scroller stops so the pot view is
    // in its final place before the hand points at it.
    context.game.SetCurRoomId(coreGameSettings.sanctuaryRoomId);
    while (roomsSubView.roomScroller.isScrolling) { yield return null; }


    yield return TutorialSubViewController.FullFigureDialog(
      context.game, context.view, tutorialView, DialogSequence.Create(
        DialogMessage.Create(
          "ChefStaffUnitData", 
          UnitUtil.STAFF_SPRITE_CHEF_DEFAULT,
          UnitSpeechBubble.Position.LEFT,
          ScriptLocalization.Tutorial_FirstPot.A_ChefNudge),
        DialogMessage.Create(
          "GodmotherStaffUnitData", 
          UnitSpeechBubble.Position.RIGHT,
          ScriptLocalization.Tutorial_FirstPot.B_GodmotherGentle,
          ScriptLocalization.Tutorial_FirstPot.C_GodmotherSwipe,
          ScriptLocalization.Tutorial_FirstPot.D_GodmotherTinderDates),
        DialogMessage.Create(
          "ChefStaffUnitData", 
          UnitUtil.STAFF_SPRITE_CHEF_ANGRY,
          UnitSpeechBubble.Position.LEFT,
          ScriptLocalization.Tutorial_FirstPot.E_ChefNoThanks),
        DialogMessage.Create(
          "GodmotherStaffUnitData", 
          UnitSpeechBubble.Position.RIGHT,
          ScriptLocalization.Tutorial_FirstPot.F_GodmotherYourLoss,
          ScriptLocalization.Tutorial_FirstPot.G_GodmotherSugar)), true);
    
    // Recomputed with the same fixed pot order that IsTrigger used, so it picks the same pot
    // unless a slot changed since the trigger.
    string decorSlotPotId = GetDecorSlotPotIdWithDecor(context);
    DecorView potDecorView = context.view.GetDecorSlotView(decorSlotPotId);
    // A delegate is used so the pot's selectable object is read each time the tap helper asks for
    // it, not only once here.
    Func<UnityEngine.MonoBehaviour> potButton = delegate () { return potDecorView.selectableObj; };

    // Tap on pot to open overlay
    yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, potButton, new TutorialSubViewController.TapHandOptions{
      offset = new Vector2(0f, 0.75f),
    });

    SanctuaryPotAISubController subController = context.ai.GetSubController<SanctuaryPotAISubController>();

    // Waits until the grow-item menu is the front overlay, calling the pot sub-controller's
    // OnUpdate on each frame while waiting.
    while (true)
    {
      Miraren.UI.MetaUI.UIOverlay overlayInFront = MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay();
      if (overlayInFront is GrowItemMenuOverlay) 
      { 
        // Make sure overlay has finished loading and first selected item is shown
        break; 
      }

      subController.OnUpdate(Time.deltaTime);
      yield return null;
    }

    // The loop above exited only once this overlay was in front, so this cast is expected to be
    // non-null unless another overlay opened in the meantime.
    GrowItemMenuOverlay growItemOverlay = MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() as GrowItemMenuOverlay;

    // Waits for the scroller to finish initializing so that ScrollTo below can find the item's
    // cell.
    yield return growItemOverlay.scroller.WaitForInitializeDone();

    // Hard coded sugar grow item
    string itemId = "SugarGrowItemData";
    GrowItemData itemData = ItemData.GetItemById(itemId) as GrowItemData;

    // Grant this item if required
    bool isNeedLootGrant = !context.game.IsHaveEnough(itemData.plantCost);
    if (isNeedLootGrant)
    {
      context.game.GrantLoot(itemData.plantCost);
    }

    // Scroll to item
    if (growItemOverlay.SelectedItemId != itemId)
    {
      // Tap tab to select
      Func<UnityEngine.MonoBehaviour> tab = delegate () {
        // ScrollTo runs again on each call of the delegate; if no row comes back, the ?. operator
        // makes the delegate return null rather than throw.
        BarnItemMenuCellView itemRow = growItemOverlay.scroller.ScrollTo(itemId);
        return itemRow?.button;
      };
      yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, tab);
    }

    // Tap actual growth button
    Func<UnityEngine.MonoBehaviour> growButton = delegate () { return growItemOverlay.growButton; };
    // The grow button tap is shown after a 1 second delay.
    yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, growButton, new TutorialSubViewController.TapHandOptions{
      delayTime = 1f,
    });

    // Waits until the grow menu is no longer in front, whether another overlay replaced it or none
    // is open.
    while (true)
    {
      Miraren.UI.MetaUI.UIOverlay overlayInFront = MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay();
      if (overlayInFront is GrowItemMenuOverlay == false) { break; }
      yield return null;
    }

    yield return new WaitForSeconds(0.75f);

    yield return TutorialSubViewController.FullFigureDialog(
      context.game, context.view, tutorialView, DialogSequence.Create(
        DialogMessage.Create(
          "GodmotherStaffUnitData",
          UnitSpeechBubble.Position.RIGHT,
          ScriptLocalization.Tutorial_FirstPot.H_GodmotherImpatient,
          ScriptLocalization.Tutorial_FirstPot.I_GodmotherSpeedUp)
      ), true);

    // Grants one ad-skip ticket for the speed-up step. A cached ad speed-up count of zero or below
    // is then raised to 1, while a positive count is left unchanged.
    context.game.GrantLoot(LootData.Chest.ChestAdSkipTix(1));
    if (SanctuaryAISubControllerExtension.GetSanctuaryAdsSpeedUpCount(context.game) <= 0)
    {
      SanctuaryAISubControllerExtension.SetCachedSanctuaryAdsSpeedUpCount(context.game, 1);
    }

    // Tap on pot to open overlay
    yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, potButton, new TutorialSubViewController.TapHandOptions{
      offset = new Vector2(0f, 0.75f),
    });

    // Same wait pattern as before, now for the speed-up dialog that the second tap on the pot
    // opens, again calling the pot sub-controller's OnUpdate on each frame.
    while (true)
    {
      Miraren.UI.MetaUI.UIOverlay overlayInFront = MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay();
      if (overlayInFront is SpeedUpActionDialog) 
      { 
        // Make sure overlay has finished loading and first selected item is shown
        break; 
      }

      subController.OnUpdate(Time.deltaTime);
      yield return null;
    }

    SpeedUpActionDialog speedUpDialog = MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() as SpeedUpActionDialog;
    // Points the hand at the dialog's watch-ads button, which spends the speed-up offered above.
    Func<UnityEngine.MonoBehaviour> speedUpButton = delegate () { return speedUpDialog.watchAdsButton; };

    // Tap actual speed up button
    yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, speedUpButton, new TutorialSubViewController.TapHandOptions{
      delayTime = 0.5f,
    });

    // Waits until the speed-up dialog is no longer the front overlay.
    while (true)
    {
      Miraren.UI.MetaUI.UIOverlay overlayInFront = MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay();
      if (overlayInFront is SpeedUpActionDialog == false) { break; }
      yield return null;
    }

    // Third tap on the same pot for the harvest, shown with a speech bubble placed 2 units above
    // the pot and its arrow pointing down.
    yield return TutorialSubViewController.TapWithHandAndSpeechBubble(context.view, tutorialView, potButton,
      FloatMessage.ToMessage(ScriptLocalization.Tutorial_FirstPot.J_GuideHarvest), 
      new TutorialSubViewController.TapHandOptions{
        offset = new Vector2(0f, 0.75f),
      },
      new TutorialSubViewController.SpeechBubbleOptions
      {
        followOffset = new Vector2(0, 2f),
        arrowDir = SpeechBubble.PointerDirection.DOWN
      });

    // One more OnUpdate call on the pot sub-controller right after the harvest tap.
    subController.OnUpdate(Time.deltaTime);

    yield return new WaitForSeconds(1f);

    yield return TutorialSubViewController.FullFigureDialog(
      context.game, context.view, tutorialView, DialogSequence.Create(
        DialogMessage.Create(
          "GodmotherStaffUnitData",
          UnitSpeechBubble.Position.RIGHT,
          ScriptLocalization.Tutorial_FirstPot.K_GodmotherCandy)
      ), true);
    SkyAnalytics.LogTutorialStep(TutorialAIFirstPotSubController.TUTORIAL_ID, 2, "icebreaker_dialog");

    // Decor upgrades
    Func<UnityEngine.MonoBehaviour> leaveButton = delegate () { return hudView.upgradeButton.button; };
    yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, leaveButton);   

    // Analytics step 3 is logged only after the decor upgrade view reaches the front.
    while (true)
    {
      Miraren.UI.MetaUI.UIOverlay overlayInFront = MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay();
      if (overlayInFront is DecorUpgradeView) { break; }
      yield return null;
    }

    SkyAnalytics.LogTutorialStep(TutorialAIFirstPotSubController.TUTORIAL_ID, 3, "tapped_decor_upgrade");
    DecorUpgradeView upgradeView = MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() as DecorUpgradeView;
    // Waits for the room scroller to initialize before ScrollTo looks up the maker slot row; ?.
    // gives null if the row is missing.
    yield return upgradeView.roomScroller.WaitForInitializeDone();
    Func<UnityEngine.MonoBehaviour> upgradeSlot = delegate () {
      DecorUpgradeCellView upgradeRow = upgradeView.ScrollTo("SanctuaryMaker1DecorSlotData");
      return upgradeRow?.button;
    };
    yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, upgradeSlot);   

    // Waits for the purchase view that tapping the slot row opens.
    while (true)
    {
      Miraren.UI.MetaUI.UIOverlay overlayInFront = MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay();
      if (overlayInFront is DecorPurchaseView) { break; }
      yield return null;
    }

    SkyAnalytics.LogTutorialStep(TutorialAIFirstPotSubController.TUTORIAL_ID, 4, "tapped_menu_slot");
    DecorPurchaseView purchaseView = MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() as DecorPurchaseView;
    // Scrolls to the maker slot and preselects its decor so the player only has to confirm; the
    // next line yields one frame before the dialog.
    purchaseView.ScrollTo("SanctuaryMaker1DecorSlotData");
    purchaseView.SelectDecor("SanctuaryMaker1FarmDecorData");
    yield return null;

    yield return TutorialSubViewController.FullFigureDialog(
      context.game, context.view, tutorialView, DialogSequence.Create(
        DialogMessage.Create(
          "GodmotherStaffUnitData",
          UnitSpeechBubble.Position.RIGHT,
          ScriptLocalization.Tutorial_FirstPot.L_GodmotherBuild)
      ), true);

    // Input is unlocked here so the player makes the purchase with their own taps.
    TutorialSubViewController.EndInputLock();

    // Waits for the purchase view to close by any path, then clears all remaining overlays.
    while (true)
    {
      Miraren.UI.MetaUI.UIOverlay overlayInFront = MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay();
      if (overlayInFront is DecorPurchaseView == false) { break; }
      yield return null;
    }

    MonoBehaviourSingleton<UIOverlayController>.instance.ClearOverlays();

    context.ai.DecPauseLock(TUTORIAL_ID);
    TutorialSubViewController.EndInputLock();

    // Start story so player can build their first struture
    StoryBeatAISubController storySubController = context.ai.GetSubController<StoryBeatAISubController>();
    // Starts the story by its class name and waits until the story coroutine is null, so this
    // tutorial's coroutine ends only after the story does.
    StoryBeatAISubControllerExtension.StartStory(context, storySubController, typeof(Chap004Pottery101StoryData).Name);
    while (storySubController.storyCoroutine != null) { yield return null; }

  }

}

} // End namespace
