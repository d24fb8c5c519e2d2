/*
 * A legal panel whose three buttons forward to UILegalViewController with the stored game, view
 * and this panel. ccpaDialogPrefab holds the prefab for the CCPA dialog.
 */
using Miraren.TravellersCafe.Core;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The legal links (terms, privacy) and the CCPA dialog button.
    /// </summary>
    public class UILegalView : MonoBehaviour
    {
        public SkyAssetPrefab ccpaDialogPrefab;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void OnTermsButtonClick() => UILegalViewController.OnTermsButtonClick(Game, GameView, this);
        public void OnPrivacyButtonClick() => UILegalViewController.OnPrivacyButtonClick(Game, GameView, this);
        public void OnCcpaButtonClick() => UILegalViewController.OnCcpaButtonClick(Game, GameView, this);
    }
}
