using Miraren.View;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.UI
{

}

namespace Miraren.UI.MetaUI
{
    /// <summary>
    /// A full-screen panel shown over the game, opened and closed through the OverlaySubView's stack.
    /// </summary>
    public partial class UIOverlay : MonoBehaviour
    {
        public bool IsOpen { get; internal set; }

        public enum OpenState
        {
            Closed,
            Open,
            Opening,
            Opened = Open
        }

        public bool isOpen => IsOpen;

        public OpenState openState => IsOpen ? OpenState.Open : OpenState.Closed;

        public void Open()
        {
            MetaManager.MetaView.GetSubView<OverlaySubView>().Open(this);
        }

        public void Close()
        {
            MetaManager.MetaView.GetSubView<OverlaySubView>().Close(this);
        }

        /// <summary>
        /// Closes the overlay unless it asks to stay open (IsCanClose), e.g. to confirm first;
        /// OnClose runs as it leaves the stack.
        /// </summary>
        public void RequestClose()
        {
            if (IsCanClose())
                Close();
        }

        public virtual bool IsCanClose()
        {
            return true;
        }

        /// <summary>
        /// The overlay's close, the one its close button and a tap on the dimmed background call; an overlay whose close runs
        /// a rule of its own (a last-chance offer, a bake that must finish) overrides it. An overlay whose own close isn't
        /// shown ends only by its answer or its own code: a close asked otherwise, a tap on the dimmed background, is refused.
        /// </summary>
        public virtual void OnCloseButtonClick()
        {
            if (CloseButton == null || CloseButton.gameObject.activeInHierarchy)
                RequestClose();
        }

        /// <summary>
        /// The button the player closes the overlay with (joined as the overlay opens).
        /// </summary>
        public Button CloseButton { get; private set; }

        /// <summary>
        /// The overlay's own closeButton or CloseButton part, which the overlay's parts join themselves, else one made here
        /// calling OnCloseButtonClick (an overlay's own where it has one), for a blank prefab; the OverlaySubView joins it as
        /// it opens the overlay.
        /// </summary>
        internal void JoinCloseButton()
        {
            CloseButton ??= (transform.Find("closeButton") ?? transform.Find("CloseButton"))?.GetComponent<Button>();
            if (CloseButton == null)
            {
                CloseButton = new GameObject("CloseButton", typeof(RectTransform)).AddComponent<Button>();
                CloseButton.transform.SetParent(transform, false);
                CloseButton.onClick.AddListener(OnCloseButtonClick);
            }
        }

        public virtual void OnOpen()
        {
        }

        public virtual void OnClose()
        {
        }
    }
}
