/*
 * Claims one mailbox entry as a coroutine: it finds the mail by instance id, yields the claim
 * routine that matches the mail's type, and removes the mail afterwards. Mail that cannot be found
 * ends the routine without changes.
 */
using Miraren.AdorableGarden.Model;
using System.Collections;

namespace Miraren.AdorableGarden.AI {
    public static class MailboxGardenAISubControllerExt {
        public static IEnumerator ClaimMailbox(MailboxGardenAISubController subController, GardenLogicContext gContext, HouseLogicContext hContext, long instanceId) {
            var mail = gContext.Game.mailboxManager.GetMailByInstanceId(instanceId);
            if(mail == null) yield break;

            // Each branch yields the matching claim routine, passing along the event or result
            // data that the mail carries.
            if(mail is MailChallengeHouseResult mailChResult) {
                yield return ChallengeHouseAISubControllerExt.ClaimChallengeRewardsOnly(gContext, hContext, mailChResult.challengeHouseResult);
            }
            else if(mail is MailChallengeHouseVoted chVotedE) {
                yield return ChallengeHouseAISubControllerExt.ClaimChallengeVoted(gContext, hContext, chVotedE.eventId, chVotedE.challengeHouseDefId);
            }
            else if(mail is MailChallengeHouseSubmitted mailChSubmit) {
                yield return ChallengeHouseAISubControllerExt.ClaimChallengeHouseSubmitRewardOnly(gContext, hContext, mailChSubmit.eventId, mailChSubmit.challengeHouseDefId);
            }
            else if(mail is MailRaceResult mailRace) {
                yield return RaceGardenAISubControllerExt.ClaimRaceRewards(gContext, hContext, mailRace.eventId, mailRace.leaderboardEntries, mailRace.rank);
            }
            else if(mail is MailPromoCode mailPromoCode) {
                yield return PromoCodeGardenAISubControllerExt.ClaimPromoCode(gContext, mailPromoCode.promoCode);
            }
            else throw new UnityEngine.UnityException($"[MailboxGardenAISubControllerExt].ClaimMailbox Unsupported Type: {mail.GetType()}");
            gContext.Game.mailboxManager.RemoveMail(mail.instanceId);
        }
    }
}
