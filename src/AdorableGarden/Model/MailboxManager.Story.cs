namespace Miraren.AdorableGarden.Model
{
    public partial class MailboxManager
    {
        /// <summary>
        /// Claims started and not yet finished; the mailbox guide waits while any runs.
        /// </summary>
        public int claimsInProgress;

        public bool IsMailLock() => claimsInProgress > 0;
    }
}
