using Miraren.View;
using UnityEngine;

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

        public void OnCloseButtonClick()
        {
            Close();
        }

        public virtual void OnOpen()
        {
        }

        public virtual void OnClose()
        {
        }
    }
}
