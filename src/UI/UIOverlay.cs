using Miraren.View;
using UnityEngine;

namespace Miraren.UI
{
    /// <summary>
    /// A full-screen panel shown over the game, opened and closed through the OverlaySubView's stack.
    /// </summary>
    public class UIOverlay : MonoBehaviour
    {
        public bool IsOpen { get; internal set; }

        public void Open()
        {
            MetaManager.MetaView.GetSubView<OverlaySubView>().Open(this);
        }

        public void Close()
        {
            MetaManager.MetaView.GetSubView<OverlaySubView>().Close(this);
        }

        public void OnCloseButtonClick()
        {
            Close();
        }

        /// <summary>
        /// Closes the overlay; OnClose runs as it leaves the stack.
        /// </summary>
        public void RequestClose()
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
