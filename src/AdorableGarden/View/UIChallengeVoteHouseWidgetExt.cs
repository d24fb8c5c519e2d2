/*
 * Sets up one house option on the vote screen, renders its house and runs its reveal animation.
 * The widget's IsPlayingAnim flag and its rating widget's flag together tell the caller when the
 * reveal has finished.
 */
namespace Miraren.AdorableGarden.View
{
    using Miraren.AdorableGarden.Model; using Miraren.AdorableGarden.Template; using Miraren.Util; using System;
    public static class UIChallengeVoteHouseWidgetExt
    {
        public static void Initialize(HouseGame game, HouseGameView gameView, UIChallengeVoteHouseWidget widget,
            ChallengeHouseVoteOption voteOption, int optionIndex)
        {
            widget.IsPlayingAnim = false;
            // The animator keeps its state when the object is disabled, and the Index parameter
            // lets each option animate by its position.
            widget.anim.keepAnimatorStateOnDisable = true;
            widget.anim.SetFloat("Index", optionIndex);
            widget.anim.SetTrigger("Reset");

            widget.houseRndr.Render(game, gameView, voteOption.house.houseTemplateId, true, voteOption.house);
        }

        public static void PlayRevealAnimation(HouseGame game, HouseGameView gameView, UIChallengeVoteHouseWidget widget, bool isVoted)
        {
            // The flag stays set until OnRevealAnimationDone clears it.
            widget.IsPlayingAnim = true;

            widget.anim.SetBool("IsVoted", isVoted);
            widget.anim.SetTrigger("Display");

            var eventDef = HouseChallengeEventDef.GetEventDef(widget.VoteOption.eventId);
            // Either def may be null, since each lookup uses the vote option's stored ids.
            var challengeDef = eventDef?.GetHouseChallengeDef(widget.VoteOption.challengeHouseId);

            widget.rating.Initialize(game, gameView, eventDef, challengeDef);
            widget.rating.SetNormalizedRating(widget.VoteOption.normalizedRating);

            widget.rating.PlayAnimation();
        }

        public static void OnRevealAnimationDone(UIChallengeVoteHouseWidget widget)
        {
            widget.IsPlayingAnim = false;
        }

        public static bool IsRevealAnimationDone(UIChallengeVoteHouseWidget widget)
        {
            // The reveal counts as done only when both the widget and its rating have stopped
            // animating.
            return !widget.IsPlayingAnim && !widget.rating.IsPlayingAnim;
        }
    }
}
