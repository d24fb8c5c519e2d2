using System.Collections.Generic;
using System;

namespace Miraren.UI.MetaUI
{
    public partial class UIOverlay
    {
        readonly List<Action> onCloseOneTimeCallbacks = new List<Action>();

        /// <summary>
        /// Runs once, the next time the overlay closes (an overlay that keeps them calls RunOnCloseOneTimeCallbacks
        /// from its OnClose).
        /// </summary>
        public void AppendOnCloseOneTimeCallback(Action callback)
        {
            onCloseOneTimeCallbacks.Add(callback);
        }

        protected void RunOnCloseOneTimeCallbacks()
        {
            List<Action> callbacks = new List<Action>(onCloseOneTimeCallbacks);
            onCloseOneTimeCallbacks.Clear();
            foreach (Action callback in callbacks)
            {
                callback?.Invoke();
            }
        }
    }
}
