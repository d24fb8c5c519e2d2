using System;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The button that skips a cutscene, kept clickable through the tutorial's input lock.
    /// </summary>
    public class StorySkipButtonOverlay : UIOverlay
    {
        public UIButton Button;
        public Canvas Canvas;

        public void Initialize(Action clickCallback) => StorySkipButtonOverlayExt.Initialize(this, clickCallback);
    }
}
