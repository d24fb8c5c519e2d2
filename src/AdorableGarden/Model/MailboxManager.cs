using System.Collections.Generic;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The player's mails, oldest first; the server sends the whole mailbox after a claim or result.
    /// </summary>
    public partial class MailboxManager
    {
        public List<Mail> mails = new List<Mail>();

        public Mail GetMailByInstanceId(long instanceId)
        {
            return mails.Find(m => m.instanceId == instanceId);
        }

        public void RemoveMail(long instanceId)
        {
            mails.RemoveAll(m => m.instanceId == instanceId);
        }

        public void CopyFrom(MailboxManager other)
        {
            mails.Clear();
            mails.AddRange(other.mails);
        }
    }
}
