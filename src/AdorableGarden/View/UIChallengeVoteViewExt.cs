/*
 * Runs a paired-vote screen: a flat array of vote options is read two at a time, and each pair is
 * shown as two house widgets the player picks between. A loading panel stays up until the options
 * arrive. SetVoteOptions stores the options, builds one progress toggle per pair and shows pair
 * zero. Each click starts a coroutine that records the chosen option's pid, plays both reveal
 * animations and then moves CurVoteIndex on. After the last pair the collected pids go out through
 * the game view's server event, and a matching submitted event from the model closes the view.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Audio;
using Miraren.Localize;
using Miraren.UI;
using UnityEngine;
using Miraren.AdorableGarden.EventsData;
using System.Collections;
using TMPro;
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.View
{
    public static class UIChallengeVoteViewExt
    {
        public static void Initialize(HouseGame game, HouseGameView gameView, UIChallengeVoteView voteView)
        {
            // The loading panel shows only while VoteOptions is still null; once options are set,
            // the voting panel replaces it.
            bool isLoaded = voteView.VoteOptions != null;
            voteView.loadingPanel.SetActive(!isLoaded);
            voteView.votingPanel.SetActive(isLoaded);
        }

        public static void SetVoteOptions(HouseGame game, HouseGameView gameView, UIChallengeVoteView voteView, ChallengeHouseVoteOption[] voteOptions)
        {
            // On null input the error is logged and both panels keep their current state, so the
            // loading panel may stay visible.
            if (voteOptions == null)
            {
                SkyDebug.LogError("[UIChallengeVoteViewExt].SetVoteOptions Null vote options");
                return;
            }

            voteView.VoteOptions = voteOptions;
            voteView.loadingPanel.SetActive(false);
            voteView.votingPanel.SetActive(true);
            voteView.CurVoteIndex = 0;

            // Rebuild vote count info
            int voteCount = voteView.VoteOptions.Length / 2;
            // Options come in pairs, so an array of 6 gives 3 toggles, and integer division drops
            // any odd last option. The pool is released first so that a repeated call does not
            // stack extra toggles.
            voteView.voteCountPool.ReleaseAll();
            for (int i = 0; i < voteCount; ++i)
            {
                UIToggle toggle = voteView.voteCountPool.Get<UIToggle>();
                toggle.isOn = false;
            }

            // Initialize other widgets
            voteView.voteReward.Initialize(game, gameView, ChallengeHouseAISubControllerExt.GetVoteBaseRewards());

            // Bring up UI
            SetCurrentVoteDisplay(game, gameView, voteView, voteView.CurVoteIndex);
        }

        public static void OnUnload(HouseGame game, HouseGameView gameView, UIChallengeVoteView voteView)
        {
            voteView.loadingPanel.SetActive(false);
            voteView.challengeInfo.Unload();
            voteView.houseWidget1.Unload();
            voteView.houseWidget2.Unload();
            voteView.voteReward.Unload();
        }

        public static void OnScreenButtonPress(HouseGame game, HouseGameView gameView, UIChallengeVoteView voteView)
        {
            // This sets the flag that the vote coroutine's wait loop checks, which cuts the reveal
            // wait short. The coroutine clears the flag when it starts.
            voteView.IsSkipAnim = true;
        }

        public static void OnHouseButton1Click(HouseGame game, HouseGameView gameView, UIChallengeVoteView voteView)
        {
            Vote(game, gameView, voteView, true);
        }

        public static void OnHouseButton2Click(HouseGame game, HouseGameView gameView, UIChallengeVoteView voteView)
        {
            Vote(game, gameView, voteView, false);
        }

        public static void OnModelEventAuxChallengeVoteSubmitted(HouseGame game, HouseGameView gameView, UIChallengeVoteView voteView, ModelEventAuxChallengeVoteSubmittedData eventData)
        {
            if (voteView.VoteOptions != null)
            {
                // The view closes only when both the event id and the challenge id of the first
                // option match the submitted event; the first option stands for the whole set.
                if (voteView.VoteOptions[0]?.eventId == eventData.eventId)
                {
                    if (voteView.VoteOptions[0]?.challengeHouseId == eventData.challengeDefId)
                    {
                        voteView.RequestClose();
                    }
                }
            }
        }

        private static void SetCurrentVoteDisplay(HouseGame game, HouseGameView gameView, UIChallengeVoteView voteView, int voteIndex)
        {
            // The check guards the lookup of VoteOptions[voteIndex], whose event and challenge ids
            // pick the definitions shown in the challenge header.
            if (voteIndex < 0 || voteIndex >= voteView.VoteOptions.Length)
            {
                return;
            }

            var option = voteView.VoteOptions[voteIndex];
            if (option == null)
            {
                return;
            }

            var eventDef = HouseChallengeEventDef.GetEventDef(option.eventId);
            var houseChallengeDef = eventDef.GetHouseChallengeDef(option.challengeHouseId);

            voteView.challengeInfo.Initialize(game, gameView, eventDef, houseChallengeDef);
            SetVoteCount(game, gameView, voteView, voteIndex);
            SetHouses(game, gameView, voteView, voteIndex);
        }

        private static void SetVoteCount(HouseGame game, HouseGameView gameView, UIChallengeVoteView voteView, int voteIndex)
        {
            int totalVoteCount = voteView.VoteOptions.Length / 2;
            // For example, voteIndex 1 out of 3 pairs shows "2/3".
            voteView.voteCountText.SetText((string)new StringParamLoc("{0}/{1}", voteIndex + 1, totalVoteCount), true);

            for (int i = 0; i < totalVoteCount; ++i)
            {
                // Toggles up to and including the current pair are on, so index 1 turns on toggles
                // 0 and 1. This relies on the pool's active objects being the toggles created in
                // order by SetVoteOptions.
                voteView.voteCountPool.GetActiveObject<UIToggle>(i).isOn = i <= voteIndex;
            }
        }

        private static void SetHouses(HouseGame game, HouseGameView gameView, UIChallengeVoteView voteView, int voteIndex)
        {
            // Pair 2 uses options 4 and 5. Both buttons are re-enabled here because the vote
            // coroutine disables them during the reveal.
            int startIndex = voteIndex * 2;

            ChallengeHouseVoteOption voteData1 = voteView.VoteOptions[startIndex];
            voteView.houseWidget1.button.buttonState = ButtonState.Enabled;
            voteView.houseWidget1.Initialize(game, gameView, voteData1, 0);

            ChallengeHouseVoteOption voteData2 = voteView.VoteOptions[startIndex + 1];
            voteView.houseWidget2.button.buttonState = ButtonState.Enabled;
            voteView.houseWidget2.Initialize(game, gameView, voteData2, 1);
        }

        private static void Vote(HouseGame game, HouseGameView gameView, UIChallengeVoteView voteView, bool isVoteOption1)
        {
            // Any coroutine already running on the view is stopped first, so only one result
            // sequence runs at a time.
            voteView.StopAllCoroutines();
            voteView.StartCoroutine(PlayVoteResultAndDisplayNext(game, gameView, voteView, isVoteOption1));
        }

        private static IEnumerator PlayVoteResultAndDisplayNext(HouseGame game, HouseGameView gameView, UIChallengeVoteView voteView, bool isVoteOption1)
        {
            voteView.IsSkipAnim = false;
            // The full-screen button is shown only during the reveal, so a tap there can set
            // IsSkipAnim; it is hidden again at the end.
            voteView.screenButton.gameObject.SetActive(true);

            // For example, pair 1 with the second house chosen gives option index 3.
            int selectedOptionIndex = voteView.CurVoteIndex * 2;
            if (!isVoteOption1)
            {
                selectedOptionIndex += 1;
            }

            if (voteView.VotedPids == null)
            {
                // The list is created lazily. SetVoteOptions does not reset it, so pids are added
                // across every pair in vote order.
                voteView.VotedPids = new System.Collections.Generic.List<string>();
            }

            var voteData = voteView.VoteOptions[selectedOptionIndex];
            voteView.VotedPids.Add(voteData.pid);

            // Go into Animation state
            voteView.houseWidget1.button.buttonState = ButtonState.Disabled;
            // Each widget is told whether it was the chosen house, so the two widgets receive
            // opposite flags.
            voteView.houseWidget1.PlayRevealAnimation(game, gameView, isVoteOption1);

            voteView.houseWidget2.button.buttonState = ButtonState.Disabled;
            voteView.houseWidget2.PlayRevealAnimation(game, gameView, !isVoteOption1);

            int pairStartIndex = voteView.CurVoteIndex * 2;
            // The success sound plays when the chosen house has the higher normalizedRating,
            // meaning the comparison result equals isVoteOption1. On a tie the comparison is
            // false, so picking the first house plays the close sound.
            if ((voteView.VoteOptions[pairStartIndex].normalizedRating > voteView.VoteOptions[pairStartIndex + 1].normalizedRating) == isVoteOption1)
            {
                AudioUtil.PlaySound("SFX_HeartLevelUp");
            }
            else
            {
                AudioUtil.PlaySound("SFX_PanelClose");
            }

            // The coroutine waits one frame at a time until both reveal animations report done or
            // a tap sets the skip flag.
            while (!voteView.IsSkipAnim && (!voteView.houseWidget1.IsRevealAnimationDone() || !voteView.houseWidget2.IsRevealAnimationDone()))
            {
                yield return null;
            }

            voteView.CurVoteIndex += 1;

            int totalOptionCount = voteView.VoteOptions.Length / 2;
            // After the last pair, the results are submitted instead of showing another pair. The
            // view is not closed here; the submitted-event handler closes it.
            if (voteView.CurVoteIndex >= totalOptionCount)
            {
                OnVotingDone(game, gameView, voteView);
            }
            else
            {
                SetCurrentVoteDisplay(game, gameView, voteView, voteView.CurVoteIndex);
            }

            voteView.screenButton.gameObject.SetActive(false);
        }

        private static void OnVotingDone(HouseGame game, HouseGameView gameView, UIChallengeVoteView voteView)
        {
            if (voteView.VoteOptions != null && voteView.VoteOptions.Length > 0)
            {
                if (voteView.VoteOptions[0] != null)
                {
                    // The first option's event id and challenge id identify the whole vote, with
                    // the pids sent in vote order. The event fires only if something is subscribed
                    // to it.
                    gameView.ViewEventChallengeVoteToServer?.Invoke(EventDataPool.instance.GetViewEventChallengeVoteToServerData(voteView.VoteOptions[0].eventId, voteView.VoteOptions[0].challengeHouseId, voteView.VotedPids.ToArray()));
                }
            }
        }
    }
}
