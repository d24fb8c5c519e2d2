using System.Collections;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Claims mailbox entries (MailboxGardenAISubControllerExt).
    /// </summary>
    public class MailboxGardenAISubController : GardenAISubController
    {
        public IEnumerator ClaimMailbox(GardenLogicContext gContext, HouseLogicContext hContext, long instanceId) => MailboxGardenAISubControllerExt.ClaimMailbox(this, gContext, hContext, instanceId);
    }
}
