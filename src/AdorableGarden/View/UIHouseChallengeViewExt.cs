/*
 * Controls the challenge screen. It keeps the active event and challenge defs cached on the view
 * and owns the event panel. It opens a full-screen design view when the player enters a challenge
 * whose submission window is still open. Each OnUpdateFourFPS compares freshly resolved ids with
 * the cached ones and rebuilds through OnInitialize on a change, closing any design view and
 * warning the player. The resource bar is hidden only while a design view covers the screen.
 */
using I2.Loc;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Localize;
using Miraren.View;

namespace Miraren.AdorableGarden.View {
  public static class UIHouseChallengeViewExt {
    /// <summary>
    /// Evaluates to "UIHouseChallengeView.Open"; used as the HUD key for ResourcesSubView.
    /// </summary>
    private const string ViewDisplayId = nameof(UIHouseChallengeView) + ".Open";

    public static void OnInitialize(HouseGame game, HouseGameView gameView, UIHouseChallengeView uiView) {
      uiView.EventDef = HouseChallengeEventDef.GetCurActive();
      uiView.ChallengeDef = uiView.EventDef?.GetHouseChallengeDefReadyForEntry();

      {
        // initialize header view
        InitializeEventView(game, gameView, uiView);
      }

      {
        // Rebuilding always closes the design view, ending the edit first, and recomputes the HUD
        // so resources reappear.
        if (uiView.DesignView != null) {
          uiView.RequestEditEnd();
          uiView.anchorChallengeDesignView.Unload();
          uiView.DesignView = null;
          UpdateResourceViewDisplay(gameView, uiView);
        }
      }
    }

    public static void OnUnload(HouseGame game, HouseGameView gameView, UIHouseChallengeView uiView) {
      if (uiView.EventView != null) {
        uiView.anchorChallengeEventView.Unload();
        uiView.EventView = null;
      }

      if (uiView.DesignView != null) {
        uiView.anchorChallengeDesignView.Unload();
        uiView.DesignView = null;
      }

      // Clearing the cached defs makes a later tick see any active event as a change and rebuild.
      uiView.EventDef = null;
      uiView.ChallengeDef = null;
    }

    public static void OnUpdateFourFPS(HouseGame game, HouseGameView gameView, UIHouseChallengeView uiView) {
      var newEventDef = HouseChallengeEventDef.GetCurActive();
      var newChallengeDef = newEventDef?.GetHouseChallengeDefReadyForEntry();

      var eventUpdated = (newEventDef?.id != uiView.EventDef?.id);
      // Both sides go through the null-conditional operator, so two nulls compare equal and no
      // rebuild follows; "A" versus "B" counts as updated.
      var challengeUpdated = newChallengeDef?.GetChallengeHouseId() != uiView.ChallengeDef?.GetChallengeHouseId();
      if (eventUpdated || challengeUpdated) {
        // The times-up dialog appears only if the challenge changed while the player was
        // designing.
        if (challengeUpdated && uiView.DesignView != null) {
          MetaManager.instance.view.GetSubView<PopupDialogSubView>().ShowPopupDialog(
              (StringParamLoc)ScriptLocalization.Common.TimesUp,
              (StringParamLoc)ScriptLocalization.Challenge.OverDesc,
              (StringParamLoc)ScriptLocalization.Word.Ok
          );
        }

        OnInitialize(game, gameView, uiView);
      } else {
        // tick
        if (uiView.EventView != null) {
          UIChallengeEventViewExt.OnUpdateFourFPS(game, gameView, uiView.EventView);
        }

        if (uiView.DesignView != null) {
          UIChallengeDesignViewExt.OnUpdateFourFPS(game, gameView, uiView.DesignView);
        }
      }
    }

    public static void OnViewEventHouseDisplayCategoryChanged(HouseGame game, HouseGameView gameView,
        UIHouseChallengeView uiView, ViewEventHouseDisplayCategoryChangedData eventData) {
    }

    public static void OnModelEventHouseDecorInstanceCreated(HouseGame game, HouseGameView gameView,
        UIHouseChallengeView uiView, ModelEventHouseDecorInstanceCreatedData eventData) {
      // Only challenge-house events reach the design view, and only while it exists.
      if (eventData.houseType.category != HouseCategory.ChallengeHouse) {
        return;
      }

      uiView.DesignView?.OnModelEventHouseDecorInstanceCreated(eventData);
    }

    public static void OnHouseModelEventUnitEntered(HouseGame game, HouseGameView gameView,
        UIHouseChallengeView uiView, HouseModelEventUnitEnteredData eventData) {
      if (eventData.houseType.category != HouseCategory.ChallengeHouse) {
        return;
      }

      uiView.DesignView?.OnHouseModelEventUnitEntered(eventData);
    }

    public static void OnHouseModelEventUnitExited(HouseGame game, HouseGameView gameView,
        UIHouseChallengeView uiView, HouseModelEventUnitExitedData eventData) {
      if (eventData.houseType.category != HouseCategory.ChallengeHouse) {
        return;
      }

      uiView.DesignView?.OnHouseModelEventUnitExited(eventData);
    }

    public static void OnModelEventHouseDecorUsedCountChanged(HouseGame game, HouseGameView gameView,
        UIHouseChallengeView uiView, ModelEventHouseDecorUsedCountChangedData eventData) {
      if (eventData.houseType.category != HouseCategory.ChallengeHouse) {
        return;
      }

      uiView.EventView?.OnModelEventHouseDecorUsedCountChanged(eventData);
    }

    public static void OnModelEventHouseItemFlipped(HouseGame game, HouseGameView gameView,
        UIHouseChallengeView uiView, HouseType houseType, long decorInstanceId) {
      // No category filter here; the flip goes to the design view whenever one is open.
      if (uiView.DesignView != null) {
        UIChallengeDesignViewExt.OnModelEventHouseItemFlipped(game, gameView, uiView.DesignView, houseType, decorInstanceId);
        return;
      }
    }

    public static void OnModelEventAuxChallengeHouseUpdated(HouseGame game, HouseGameView gameView, UIHouseChallengeView uiView,
        ModelEventAuxChallengeHouseUpdatedData eventData) {
      OnInitialize(game, gameView, uiView);
    }

    public static void OnHouseDecorEditStart(HouseGame game, HouseGameView gameView, UIHouseChallengeView uiView, long instanceId) {
      uiView.DesignView?.OnHouseDecorEditStart(instanceId);
    }

    public static void OnHouseDecorEditEnd(HouseGame game, HouseGameView gameView, UIHouseChallengeView uiView) {
      uiView.DesignView?.OnHouseDecorEditEnd();
    }

    public static void OnDisplayChanged(HouseGame game, HouseGameView gameView,
        UIHouseChallengeView uiView, bool isDisplay) {
      UpdateResourceViewDisplay(gameView, uiView);

      uiView.DesignView?.UpdateDisplay(false);
    }

    private static void InitializeEventView(HouseGame game, HouseGameView gameView, UIHouseChallengeView uiView) {
      // Subscriptions are made once; the lambdas keep the game, gameView and uiView captured on
      // that first call.
      if (uiView.EventView == null) {
        uiView.EventView = uiView.anchorChallengeEventView.AddOrGetChild<UIChallengeEventView>();
        uiView.EventView.onChallengeEnter = null;
        uiView.EventView.onChallengeEnter += (challengeId) => { OnChallengeEnter(game, gameView, uiView, challengeId); };
        uiView.EventView.onChallengeVoteStart = null;
        uiView.EventView.onChallengeVoteStart += (challengeId) => { OnChallengeVoteStart(game, gameView, uiView, challengeId); };
      }

      uiView.EventView.Initialize(game, gameView, uiView.EventDef, uiView.ChallengeDef);
    }

    private static void OnChallengeEnter(HouseGame game, HouseGameView gameView, UIHouseChallengeView uiView, string challengeId) {
      var eventDef = HouseChallengeEventDef.GetCurActive();
      if (eventDef == null) {
        return;
      }

      // ignore if is not active challenge
      // note house change is already sent through messagebook, else it will be too late
      // to ignore
      if (challengeId != game.houseManager.challengeHouseDefId) {
        SkyDebug.LogError("[UIHouseCHallengeViewExt].OnChallengeEnter Challenge Id mismatch");
        return;
      }

      var def = eventDef.GetHouseChallengeDef(challengeId);
      var time = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();

      // Opens only while submitEnd is still after the current server time in Unix seconds, and
      // never twice.
      if (def.submitEnd > time && uiView.DesignView == null) {
        var designView = uiView.anchorChallengeDesignView.AddOrGetChild<UIChallengeDesignView>();
        uiView.DesignView = designView;

        designView.Initialize(game, gameView, uiView.HouseCategory);
        designView.onEditStartRequested = null;
        designView.onEditStartRequested += gameInstanceId => uiView.RequestEditStart(gameInstanceId);
        designView.onEditEndRequested = null;
        designView.onEditEndRequested += () => uiView.RequestEditEnd();
        designView.onCloseRequested = null;
        designView.onCloseRequested += () => OnDesignViewCloseRequested(game, gameView, uiView);

        if (uiView.EventView != null) {
          // Hidden through its CanvasGroup so it keeps its state and can be shown again on close.
          UIChallengeEventViewExt.Hide(uiView.EventView);
        }

        UpdateResourceViewDisplay(gameView, uiView);
      }
    }

    private static void OnChallengeVoteStart(HouseGame game, HouseGameView gameView, UIHouseChallengeView uiView, string challengeId) {
      gameView.ViewEventChallengeVoteStartRequested?.Invoke(
          EventDataPool.instance.GetViewEventChallengeVoteStartRequestedData()
      );
    }

    private static void OnDesignViewCloseRequested(HouseGame game, HouseGameView gameView, UIHouseChallengeView uiView) {
      // Editing is ended before the design view is unloaded, then the panel and HUD are restored.
      uiView.RequestEditEnd();

      if (uiView.DesignView != null) {
        uiView.anchorChallengeDesignView.Unload();
        uiView.DesignView = null;
      }

      if (uiView.EventView != null) {
        UIChallengeEventViewExt.Display(uiView.EventView);
      }

      UpdateResourceViewDisplay(gameView, uiView);
    }

    private static void UpdateResourceViewDisplay(HouseGameView gameView, UIHouseChallengeView uiView) {
      var isShowing = true;
      // The resource bar hides only when the view is displayed, the category matches and a design
      // view is open.
      if (gameView.IsViewDisplayed &&
          gameView.CurHouseCategory == uiView.HouseCategory &&
          uiView.DesignView != null) {
        // full-screen? hide resource view
        isShowing = false;
      }

      gameView.GetSubView<ResourcesSubView>().OnHeadsUpDisplayChanged(ViewDisplayId, isShowing, !isShowing, true);
    }
  }
}
