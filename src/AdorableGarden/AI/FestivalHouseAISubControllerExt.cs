/*
 * Keeps the player's stored festival in step with the active festival definition and forwards
 * update ticks to the festival controller for that event's type. The four-times-per-second tick
 * and first update call InitializeToCurEvent, which checks unlock progress, resets the festival
 * manager, creates the first festival house and raises skin, bear and festival change events.
 * Daily purchase counts are cleared separately once a day while the event is running.
 */
using System.Linq;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.Util;
using Miraren.Util.Config;
using UnityEngine;

namespace Miraren.AdorableGarden.AI {
  public static class FestivalHouseAISubControllerExt {
    public static void OnFirstUpdate(FestivalHouseAISubController subController, HouseLogicContext context) {
      // When no switch happens but an event is already stored, listeners still get a
      // festival-changed event with a null old id, so they learn the current event on start.
      if (!InitializeToCurEvent(subController, context, false)
        && !string.IsNullOrEmpty(context.Game.festivalManager.eventId)) {
        context.Game.ModelEventFestivalChanged?.Invoke(EventDataPool.instance.GetModelEventFestivalChangedData(
            null, context.Game.festivalManager.eventId));
      }
    }

    public static bool IsFestivalUnlocked(HouseLogicContext context) {
      int minPlayerLvl = 0;
      int minPlayerMilestone = 3;
      int minQuestIndex = -1;
      // Defaults unlock at level 0, milestone 3, any quest index; the test group unlocks at level
      // 0, milestone 0, quest index 19.
      if (ConfigUtilExt.IsRetention1_BigLvls()) {
        // For Test Group: No minimum player level or milestone, but players must reach a minimum quest index
        minPlayerLvl = 0;
        minPlayerMilestone = 0;
        minQuestIndex = 19;
      }

      int playerLevel = context.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.Level, 0);
      int playerMilestone = context.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.Milestone, 0);
      int curQuestIndex = context.Game.GetQuestIndex();
      // Compared in order of level, then milestone, then quest index. With defaults, level 1
      // passes, level 0 with milestone 4 passes, and level 0 with milestone 3 passes because any
      // quest index is at least -1.
      return (playerLevel > minPlayerLvl || (playerLevel == minPlayerLvl && playerMilestone > minPlayerMilestone)
          || (playerLevel == minPlayerLvl && playerMilestone == minPlayerMilestone && curQuestIndex >= minQuestIndex));
    }

    // Initialize to the current event and create its first house
    public static bool InitializeToCurEvent(
        FestivalHouseAISubController subController, HouseLogicContext context, bool isForced
      ) {
      if (!IsFestivalUnlocked(context)) {
        return false;
      }

      // Setup
      var curEventData = FestivalDef.GetActive();
      string curEventId = curEventData?.id;
      // Also matches when both ids are null, so having no stored event and no active event does
      // nothing.
      if (context.Game.festivalManager.eventId == curEventId) {
        return false;
      } else if (FestivalDef.GetById(context.Game.festivalManager.eventId) != null && !isForced) {
        return false;
      }
      // The skin keys and old id are read before ResetToNewEvent, so the events below describe the
      // previous festival.
      string[] lastEquippedSkins = context.Game.festivalManager.skinsManager.equippedSkins.Keys.ToArray();
      string oldEventId = context.Game.festivalManager.eventId;
      context.Game.festivalManager.ResetToNewEvent(curEventId);

      // Create the Festival House
      if (curEventData != null) { 
        int houseIndex = GetStartingFestivalHouseIndex(context);
        string firstCandidateId = FestivalController.GetCurFestivalController(((LogicContext)context).game)
          .GetHouseTemplateIds()[houseIndex];
        HouseType houseType = HouseType.Festival;
        House newHouse = new House(houseType, firstCandidateId);
        context.Game.SetHouse(houseType, newHouse);
      }

      // Unequip the previous event's skins
      foreach (string skin in lastEquippedSkins) {
        context.Game.ModelEventSkinChanged.Invoke(
            EventDataPool.instance.GetModelEventSkinChangedData(
              skin, null));
      }
      context.Game.ModelEventFestBearStateChanged?.Invoke(EventDataPool.instance.GetModelEventFestBearStateChangedData(false));
      context.Game.ModelEventFestivalChanged?.Invoke(EventDataPool.instance.GetModelEventFestivalChangedData(oldEventId, curEventId));
      return true;
    }

    private static int GetStartingFestivalHouseIndex(HouseLogicContext context) {
      return 0;
    }

    private static bool IsFestivalHouseCompleted(HouseLogicContext context, string houseTemplateId) {
      HouseTemplate houseTemplate = HouseTemplate.GetById(houseTemplateId);
      if (houseTemplate == null) {
        return true;
      }
      foreach (StringIntPair decorPair in houseTemplate.decorCount) {
        if (context.Game.houseManager.GetHouseDecorOwnedCount(decorPair.key) < decorPair.value) {
          return false;
        }
      }
      return true;
    }

    public static void OnUpdate(FestivalHouseAISubController controller, HouseLogicContext context, float delta) {
      var curEvent = FestivalDef.GetById(context.Game.festivalManager.eventId);
      // Ticks are forwarded only while the stored event exists and is active; an event type with
      // no controller is skipped by the null check.
      if (curEvent == null || !curEvent.IsActive()) {
        return;
      }
      FestivalController.GetFestivalController(curEvent.eventType)?.OnUpdate(context, delta);
    }

    public static void OnUpdateFourFPS(FestivalHouseAISubController controller, HouseLogicContext context, float delta) {
      // Runs first so a newly active festival is stored before the lookup below.
      InitializeToCurEvent(controller, context, false);

      var curEvent = FestivalDef.GetById(context.Game.festivalManager.eventId);
      if (curEvent == null || !curEvent.IsActive()) {
        return;
      }
      FestivalController.GetFestivalController(curEvent.eventType)?.OnUpdateFourFPS(context, delta);
    }

    public static bool OnUpdate_ProcessDailyProcessCount(BaseGame game) {
      var curEvent = FestivalDef.GetById(game.festivalManager.eventId);
      if (curEvent == null) {
        return false;
      }
      long eventEndAt = curEvent.endAt;

      // Reset the daily process count
      if (ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() - game.festivalManager.lastDailyPurchaseResetAt >= 86400
          && game.festivalManager.lastDailyPurchaseResetAt < eventEndAt + 86400/2) {
        // Stores the start of the current day rather than the current time, so later resets line
        // up with day boundaries.
        game.festivalManager.lastDailyPurchaseResetAt = ServerTimeSubManager.startOfDayInLA.ToUnixTimeSeconds();
        game.festivalManager.dailyEventPurchaseCount.Clear();
       return true;
      }
      return false;
    }
  }
}
