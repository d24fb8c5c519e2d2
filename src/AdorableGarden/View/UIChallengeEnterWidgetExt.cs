/*
 * Drives the enter widget of one challenge. It fills the embedded challenge info, then picks
 * between the enter, rating and vote panels from the stored challenge house for that challenge.
 * Initialize and the four-times-per-second update both run UpdateButtons, so the panels follow
 * server time and house status without extra events. Decor count changes only refresh the info
 * section. Panels are shown only when the widget's challenge matches the house that the active
 * event reports as ready for entry.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Util;
using Miraren.Localize;

namespace Miraren.AdorableGarden.View
{
  public static class UIChallengeEnterWidgetExt
  {

    public static void Initialize(HouseGame game, HouseGameView gameView,
      UIChallengeEnterWidget widget, HouseChallengeEventDef eventDef,
      HouseChallengeDef def)
    {
      widget.challengeInfo.Initialize(game, gameView, eventDef, def);
      UpdateButtons(game, gameView, widget);
    }

    /// <summary>
    /// On Enter button click
    /// </summary>
    /// <param name="game"></param>
    /// <param name="gameView"></param>
    /// <param name="widget"></param>
    public static void OnEnterButtonClick(
      HouseGame game, HouseGameView gameView, UIChallengeEnterWidget widget)
    {
      // Passes the challenge house id to the listener; when the widget has no ChallengeDef the
      // listener receives null.
      widget.onButtonClick?.Invoke(widget.ChallengeDef?.GetChallengeHouseId());
    }

    /// <summary>
    /// OnUpdateFourFPS
    /// </summary>
    /// <param name="game"></param>
    /// <param name="gameView"></param>
    /// <param name="widget"></param>
    public static void OnUpdateFourFPS(
      HouseGame game, HouseGameView gameView,
      UIChallengeEnterWidget widget)
    {
      UpdateButtons(game, gameView, widget);
    }

    public static void OnModelEventHouseDecorUsedCountChanged(
      HouseGame game, HouseGameView gameView,
      UIChallengeEnterWidget widget,
      ModelEventHouseDecorUsedCountChangedData eventData)
    {
      // Only the info section is refreshed here; button and panel state is left to the periodic
      // update.
      widget.challengeInfo?.Refresh();
    }

    private static void UpdateButtons(HouseGame game, HouseGameView gameView,
      UIChallengeEnterWidget widget)
    {
      // Without a ChallengeDef the panels keep whatever state they already had.
      if (widget.ChallengeDef == null) return;
      var challengeDef = widget.ChallengeDef;

      // Display status
      var orgDef = HouseChallengeEventDef.GetCurActive()?.
        GetHouseChallengeDefReadyForEntry();
      // houseId stays null when no event is active or it has no entry-ready challenge, which leads
      // to the branch that hides both panels for any challenge with a non-null house id.
      var houseId = orgDef?.GetChallengeHouseId();

      // House may be ready for entry for prepare house
      if (houseId == challengeDef.GetChallengeHouseId())
      {
        // Challenge house exists
        var houseIdStr = challengeDef.GetChallengeHouseId();
        var ch = game.auxChallengeHouseManager.GetChallengeHouse(houseIdStr);
        // A missing house record counts as Enterable, so the Submitted and Completed cases below
        // always have a non-null ch.
        var status = ch?.status ?? ChallengeHouseStatus.Enterable;
        switch (status)
        {
          // The vote panel stays visible while the claim time is still ahead of server time; for
          // example a claim at 1000 with now at 990 shows it, and now at 1000 hides it.
          case ChallengeHouseStatus.Submitted:
            // Show vote countdown timer and wait
            widget.enterPanel.SetActive(false);

            // Check if still in vote pending
            if (ch.GetReadyToClaimAt() > ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds())
            {
              widget.votePanel.SetActive(true);
            }
            else
            {
              widget.votePanel.SetActive(false);
            }
            break;
          case ChallengeHouseStatus.Enterable:
            // Show enter button
            widget.enterPanel.SetActive(true);
            widget.votePanel.SetActive(false);
            widget.enterButton.gameObject.SetActive(true);
            widget.ratingText.gameObject.SetActive(false);
            break;
          case ChallengeHouseStatus.Completed:
            {
              // Show rating
              widget.enterPanel.SetActive(true);
              widget.votePanel.SetActive(false);
              widget.enterButton.gameObject.SetActive(false);
              widget.ratingText.gameObject.SetActive(true);

              var ratingText = ViewChallengeUtil.GetRatingText(ch.normalizedRating);
              widget.ratingText.SetText(ratingText);
              break;
            }
          default:
            // Error
            widget.enterPanel.SetActive(false);
            widget.votePanel.SetActive(false);
            break;
        }
      }
      else
      {
        // No challenge house
        widget.enterPanel.SetActive(false);
        widget.votePanel.SetActive(false);
      }
    }

  }

}
