/*
 * Claims mail once the mailbox is unlocked and holds at least one mail. The coroutine passes the
 * first mail's instanceId to MailboxGardenAISubController.ClaimMailbox and waits for that claim to
 * finish.
 */
using System.Collections.Generic;

namespace Miraren.AdorableGarden.AI
{
    public class GuideAIClaimMailboxSubController : GuideAISubController
    {
        public override string GetGuideId() { return "GuideAIClaimMailbox"; }

        public override bool IsTrigger(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            if (coreContext.Game.mailboxManager.IsMailLock()) return false;
            if (coreContext.Game.mailboxManager.mails != null && coreContext.Game.mailboxManager.mails.Count > 0) return true;
            return false;
        }

        public override System.Collections.IEnumerator ExecuteGuide(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            var controller = coreContext.Ai.GetAISubController<MailboxGardenAISubController>();
            // The mail list is checked again when the guide runs; with no mail the guide ends
            // without claiming anything. Each run claims at most one mail.
            if (coreContext.Game.mailboxManager.mails != null && coreContext.Game.mailboxManager.mails.Count > 0)
            {
                yield return controller.ClaimMailbox(coreContext, houseContext, coreContext.Game.mailboxManager.mails[0].instanceId);
            }
        }

        public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext){}
    }
}
