/*
 * Manages the challenge event panel. It fills the panel with gacha, enter and vote-start widgets
 * when a challenge is active, or with the empty placeholder and no widgets otherwise. It ticks the
 * widgets that exist and shows or hides the panel through its CanvasGroup. Widget button clicks
 * are relayed upward through the panel's onChallengeEnter and onChallengeVoteStart delegates.
 */
using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Localize;
using Miraren.Util;
using Miraren.View;

namespace Miraren.AdorableGarden.View {
  public static class UIChallengeEventViewExt {
    private static bool IsReadyToShow(HouseGame game) {
      return game.IsHaveActiveChallenge();
    }

    public static void Initialize(HouseGame game, HouseGameView gameView, UIChallengeEventView eventView,
        HouseChallengeEventDef eventDef, HouseChallengeDef challengeDef) {
      // Readiness comes from the game model alone; eventDef and challengeDef may be null and are
      // only handed on to the enter and vote-start widgets.
      if (IsReadyToShow(game)) {
        {
          eventView.anchorLoading.RemoveChild();
          eventView.anchorEmpty.RemoveChild();
        }

        {
          InitializeGachaWidget(game, gameView, eventView);
        }

        {
          eventView.EnterWidget = eventView.anchorEnterWidget.AddOrGetChild<UIChallengeEnterWidget>();
          eventView.EnterWidget.Initialize(game, gameView, eventDef, challengeDef);
          // Resetting the delegate to null before += keeps one handler per widget across repeated
          // Initialize calls.
          eventView.EnterWidget.onButtonClick = null;
          eventView.EnterWidget.onButtonClick += (challengeId) => { OnChallengeEnter(game, gameView, eventView, challengeId); };
        }

        {
          if (game.IsShowChallengeHouseVotePanel()) {
            eventView.VoteStartWidget = eventView.anchorVoteStartWidget.AddOrGetChild<UIChallengeVoteStartWidget>();
            eventView.VoteStartWidget.Initialize(game, gameView, eventDef, challengeDef);
            eventView.VoteStartWidget.onButtonClick = null;
            eventView.VoteStartWidget.onButtonClick += (challengeId) => { OnChallengeVoteStart(game, gameView, eventView, challengeId); };
          } else {
            eventView.anchorVoteStartWidget.RemoveChild();
          }
        }
      } else {
        // In the empty state the widget fields are nulled along with their children, so later
        // ticks and decor-count events skip them.
        eventView.anchorLoading.RemoveChild();
        eventView.anchorEmpty.AddChild();

        eventView.anchorGachaWidget.RemoveChild();
        eventView.GachaWidget = null;

        eventView.anchorEnterWidget.RemoveChild();
        eventView.EnterWidget = null;

        eventView.anchorVoteStartWidget.RemoveChild();
        eventView.VoteStartWidget = null;
      }

      // Reached from both branches, so any re-initialize makes the panel visible and clickable
      // again.
      Display(eventView);
    }

    public static void OnUpdateFourFPS(HouseGame game, HouseGameView gameView, UIChallengeEventView eventView) {
      if (eventView?.EnterWidget != null) {
        UIChallengeEnterWidgetExt.OnUpdateFourFPS(game, gameView, eventView.EnterWidget);
      }

      if (eventView?.VoteStartWidget != null) {
        UIChallengeVoteStartWidgetExt.OnUpdateFourFPS(game, gameView, eventView.VoteStartWidget);
      }
    }

    public static void Display(UIChallengeEventView eventView) {
      eventView.canvasGroup.alpha = 1f;
      eventView.canvasGroup.blocksRaycasts = true;
    }

    public static void Hide(UIChallengeEventView eventView) {
      // With alpha 0 and raycasts off, the panel is unseen and lets clicks through, yet stays
      // loaded for a later Display.
      eventView.canvasGroup.alpha = 0f;
      eventView.canvasGroup.blocksRaycasts = false;
    }

    public static void OnModelEventAuxChallengeHouseUpdated(HouseGame game, HouseGameView gameView,
        UIChallengeEventView eventView, ModelEventAuxChallengeHouseUpdatedData eventData) {
      var activeEventDef = HouseChallengeEventDef.GetCurActive();
      var activeDef = activeEventDef?.GetHouseChallengeDefReadyForEntry();
      Initialize(game, gameView, eventView, activeEventDef, activeDef);
    }

    public static void OnModelEventHouseDecorUsedCountChanged(HouseGame game, HouseGameView gameView,
        UIChallengeEventView eventView, ModelEventHouseDecorUsedCountChangedData eventData) {
      eventView.EnterWidget?.OnModelEventHouseDecorUsedCountChanged(eventData);
    }

    public static void OnModelEventChallengeGachaItemsUpdated(HouseGame game, HouseGameView gameView,
        UIChallengeEventView eventView, ModelEventChallengeGachaItemsUpdatedData eventData) {
      InitializeGachaWidget(game, gameView, eventView);
    }

    private static void InitializeGachaWidget(HouseGame game, HouseGameView gameView, UIChallengeEventView eventView) {
      var count = game.GetChallengeGachaPurchaseCount();
      var maxCount = 1;
      // With maxCount 1, the gacha widget shows only while no purchase has been made; it reads the
      // view's own EventDef and ChallengeDef.
      if (count < maxCount) {
        eventView.GachaWidget = eventView.anchorGachaWidget.AddOrGetChild<UIChallengeInfoGacha>();
        eventView.GachaWidget.Initialize(game, gameView, eventView.EventDef, eventView.ChallengeDef);
      } else {
        eventView.anchorGachaWidget.Unload();
        eventView.GachaWidget = null;
      }
    }

    private static void OnChallengeEnter(HouseGame game, HouseGameView gameView, UIChallengeEventView eventView, string challengeId) {
      eventView.onChallengeEnter?.Invoke(challengeId);
    }

    private static void OnChallengeVoteStart(HouseGame game, HouseGameView gameView, UIChallengeEventView eventView, string challengeId) {
      eventView.onChallengeVoteStart?.Invoke(challengeId);
    }
  }
}
