/*
 * Keeps the submit and vote countdown panels of a challenge in step with server time, running the
 * same update on initialize and four times per second. The submit timer shows while submitEnd is
 * ahead of now. The vote timer is considered only when this challenge is the one the active event
 * reports as ready for entry, and it then uses the stored house's claim time. Each panel is hidden
 * rather than showing zero or negative time.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Util;
using System;

namespace Miraren.AdorableGarden.View
{

  public static class UIChallengeInfoTimerExt
  {

    public static void OnInitialize(HouseGame game, HouseGameView gameView,
      UIChallengeInfoTimer info)
    {
      UpdateTimer(game, gameView, info);
    }

    public static void OnUpdateFourFPS(HouseGame game, HouseGameView gameView,
      UIChallengeInfoTimer info)
    {
      UpdateTimer(game, gameView, info);
    }

    /// <summary>
    /// Update timer display
    /// </summary>
    /// <param name="game"></param>
    /// <param name="gameView"></param>
    /// <param name="info"></param>
    private static void UpdateTimer(
      HouseGame game, HouseGameView gameView,
      UIChallengeInfoTimer info)
    {
      if (info.ChallengeDef == null) return;
      var challengeDef = info.ChallengeDef;
      // Server time in Unix seconds, so the deadlines are compared in the same unit as submitEnd
      // and the claim time.
      var unixTimeNow = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();

      // Get current event
      HouseChallengeDef orgDef = null;
      var curHouseChallengeEvent = HouseChallengeEventDef.GetCurActive();
      if (curHouseChallengeEvent != null)
      {
        // Org entry house for checking current challenge house status
        orgDef = curHouseChallengeEvent.GetHouseChallengeDefReadyForEntry();
      }

      // Ignore challenge house but def only 
      string houseId = null;
      if (orgDef != null)
      {
        houseId = orgDef.GetChallengeHouseId();
      }

      // A match means this challenge is the entry-ready one and may have a stored house with a
      // vote deadline.
      if (houseId == challengeDef.GetChallengeHouseId())
      {
        // Challenge house exists
        var houseIdStr = challengeDef.GetChallengeHouseId();
        var ch = game.auxChallengeHouseManager.GetChallengeHouse(houseIdStr);

        // Submit timer
        SetSubmitTimerDisplay(info, challengeDef,
          (challengeDef.submitEnd > unixTimeNow));

        // Vote timer
        var voteEnd = ch?.GetReadyToClaimAt() ?? 0;
        // With no stored house voteEnd is 0, which is never ahead of now, so the vote panel is
        // hidden.
        SetVoteTimerDisplay(info, challengeDef, voteEnd,
          (voteEnd > unixTimeNow));
      }
      else
      {
        // No challenge house
        SetSubmitTimerDisplay(info, challengeDef,
          (challengeDef.submitEnd > unixTimeNow));
        // Passing -1 with isDisplay false only hides the vote panel; the value is not read on that
        // path.
        SetVoteTimerDisplay(info, challengeDef, -1, false);
      }
    }

    /// <summary>
    /// Update the UI display
    /// </summary>
    /// <param name="info"></param>
    /// <param name="def"></param>
    /// <param name="isDisplay"></param>
    private static void SetSubmitTimerDisplay(UIChallengeInfoTimer info,
      HouseChallengeDef def, bool isDisplay)
    {
      // Panel
      if (isDisplay)
      {
        // Show Panel
        if (info.submitTimerPanel != null)
        {
          info.submitTimerPanel.SetActive(true);
        }

        // Server time is read again here, so it can differ slightly from the value used to decide
        // visibility.
        var unixTimeNow = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
        // The remaining seconds become a TimeSpan; for example submitEnd 7265 seconds after now
        // gives 2 hours, 1 minute and 5 seconds for the HHMMSS format.
        var timerText =
          TimeSpan.FromSeconds(def.submitEnd - unixTimeNow);
        info.submitTimerText?.SetText(
            TimeUtil.GetTimeSpanString(timerText, TimeUtil.TimeSpanFormat.
            HHMMSS));
        
      }
      else
      {
        // Hide Panel
        if (info.submitTimerPanel != null)
        {
          info.submitTimerPanel.SetActive(false);
        }
      }
    }
    
    private static void SetVoteTimerDisplay(UIChallengeInfoTimer info,
      HouseChallengeDef def, long voteEnd, bool isDisplay)
    {
      // Panel
      if (isDisplay)
      {
        // Show Panel
        if (info.voteTimerPanel != null)
        {
          info.voteTimerPanel.SetActive(true);
        }
        
        var unixTimeNow = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
        var timerText =
          TimeSpan.FromSeconds(voteEnd - unixTimeNow);
        info.voteTimerText?.SetText(
            TimeUtil.GetTimeSpanString(timerText, TimeUtil.TimeSpanFormat.
            HHMMSS));
      } 
      else
      {
        // Hide Panel
        if (info.voteTimerPanel != null)
        {
          info.voteTimerPanel.SetActive(false);
        }
      }
    }
  }

}
