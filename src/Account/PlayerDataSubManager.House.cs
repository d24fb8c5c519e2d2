namespace Miraren.Account
{
    /// <summary>
    /// A save asked for now and made on the manager's next tick, so several changes in one frame
    /// are saved once.
    /// </summary>
    public partial class PlayerDataSubManager
    {
        private bool isSaveOnNextUpdate;

        public void SaveOnNextUpdate()
        {
            isSaveOnNextUpdate = true;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (isSaveOnNextUpdate)
            {
                isSaveOnNextUpdate = false;
                ForceUpdateCheck(true, false);
            }
        }
    }
}
