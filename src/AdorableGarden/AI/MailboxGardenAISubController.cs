using System.Collections;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Claims mailbox entries (MailboxGardenAISubControllerExt).
    /// </summary>
    public class MailboxGardenAISubController : GardenAISubController
    {
        /// <summary>
        /// The mailbox stays locked (IsMailLock) for as long as the claim runs.
        /// </summary>
        public IEnumerator ClaimMailbox(GardenLogicContext gContext, HouseLogicContext hContext, long instanceId)
        {
            var mailboxManager = gContext.Game.mailboxManager;
            mailboxManager.claimsInProgress++;
            try
            {
                yield return MailboxGardenAISubControllerExt.ClaimMailbox(this, gContext, hContext, instanceId);
            }
            finally
            {
                mailboxManager.claimsInProgress--;
            }
        }
    }
}
