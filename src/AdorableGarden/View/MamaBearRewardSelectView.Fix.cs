using UnityEngine.Events;

namespace Miraren.AdorableGarden.View
{
    public partial class MamaBearRewardSelectView
    {
        /// <summary>
        /// Runs with the view when it closes; the bear's view control puts her icon back then.
        /// </summary>
        public UnityEvent<UIOverlay> onClose = new UnityEvent<UIOverlay>();

        public override void OnClose()
        {
            base.OnClose();
            onClose.Invoke(this);
        }
    }
}
