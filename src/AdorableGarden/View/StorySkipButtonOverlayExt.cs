/*
 * Registers the skip button with the tutorial view as an input target, hooks the click callback to
 * the returned button, and puts the overlay's canvas on the "UI_Front" sorting layer.
 */
using System;
using Miraren.AdorableGarden.Model;
using Miraren.Audio;
using Miraren.Util;
using Miraren.View;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class StorySkipButtonOverlayExt
    {
        public static void Initialize(StorySkipButtonOverlay overlay, Action clickCallback)
        {
            MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView.AddInputTarget(overlay.Button)
                .onClick.AddListener(clickCallback.Invoke);
            overlay.Canvas.sortingLayerName = "UI_Front";
        }
    }
}
