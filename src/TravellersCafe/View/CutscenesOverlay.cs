using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Cutscenes played one after another behind a fade; a tap on the background completes or moves on, skip ends.
    /// </summary>
    public class CutscenesOverlay : UIOverlay
    {
        public CutsceneView[] cutscenes;
        public CanvasGroup fadeCanvasGroup;

        public int CurCutsceneIndex { get; set; } = -1;

        public override void OnOpen() => CutscenesOverlayController.OnOpened(this);

        void OnDestroy() => CutscenesOverlayController.OnUnload(this);

        public void OnBgButtonClick() => CutscenesOverlayController.OnBgButtonClick(this);

        public void OnSkipButtonClick() => CutscenesOverlayController.OnSkipButtonClick(this);
    }
}
