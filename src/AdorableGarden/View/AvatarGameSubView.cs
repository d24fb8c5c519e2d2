/*
 * Runs the avatar creator screen on an AvatarGame. OnInitialize stores the game and view,
 * subscribes to the face, hair, hair colour and skin colour change events, and then has
 * AvatarGameSubViewExt build the screen. The select, random, confirm and back buttons and the four
 * change handlers all forward to the same helper with the stored references. The helper receives
 * this view, so the pools, anchors and CurAvatarIndex are the state it works through. OnInitialize
 * has to run before any button press or event arrives.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The avatar creator screen: the two avatars, the option lists for face, skin, hair and hair
    /// colour, and the step buttons. CurAvatarIndex is the avatar being edited.
    /// </summary>
    public partial class AvatarGameSubView : MonoBehaviour
    {
        public UIAnchor anchorYou;
        public UIAnchor anchorPartner;
        public GameObject selectedYou;
        public GameObject selectedPartner;
        public TMP_Text descText;
        public UIButton confirmButton;
        public UIButton randomButton;
        public UIButton backButton;
        public UIObjectPool faceOptionPool;
        public UIObjectPool skinOptionPool;
        public UIObjectPool hairOptionPool;
        public UIObjectPool hairColorOptionPool;
        /// <summary>
        /// A public int that starts at 0 until something sets it, and the helper reads it through
        /// this view.
        /// </summary>
        public int CurAvatarIndex;
        AvatarGame game;
        AvatarGameView gameView;

        public void OnInitialize(AvatarGame game, AvatarGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            // Each change event is detached before it is attached, so a second OnInitialize does
            // not make a handler run twice.
            game.ModelEventAvatarFaceChanged -= OnModelEventAvatarFaceChanged;
            game.ModelEventAvatarFaceChanged += OnModelEventAvatarFaceChanged;
            game.ModelEventAvatarHairChanged -= OnModelEventAvatarHairChanged;
            game.ModelEventAvatarHairChanged += OnModelEventAvatarHairChanged;
            game.ModelEventAvatarHairColorChanged -= OnModelEventAvatarHairColorChanged;
            game.ModelEventAvatarHairColorChanged += OnModelEventAvatarHairColorChanged;
            game.ModelEventAvatarSkinColorChanged -= OnModelEventAvatarSkinColorChanged;
            game.ModelEventAvatarSkinColorChanged += OnModelEventAvatarSkinColorChanged;
            // Called after the four subscriptions, so any change event raised during the helper's
            // setup already reaches the handlers.
            AvatarGameSubViewExt.OnInitialize(game, gameView, this);
        }

        public void OnSelectYouButtonClick() => AvatarGameSubViewExt.OnSelectYouButtonClick(game, gameView, this);
        public void OnSelectPartnerButtonClick() => AvatarGameSubViewExt.OnSelectPartnerButtonClick(game, gameView, this);
        public void OnRandomButtonClick() => AvatarGameSubViewExt.OnRandomButtonClick(game, gameView, this);
        public void OnConfirmButtonClick() => AvatarGameSubViewExt.OnConfirmButtonClick(game, gameView, this);
        public void OnBackButtonClick() => AvatarGameSubViewExt.OnBackButtonClick(game, gameView, this);
        public void OnModelEventAvatarHairChanged(ModelEventAvatarHairChangedData eventData) => AvatarGameSubViewExt.OnModelEventAvatarHairChanged(game, gameView, this, eventData);
        public void OnModelEventAvatarHairColorChanged(ModelEventAvatarHairColorChangedData eventData) => AvatarGameSubViewExt.OnModelEventAvatarHairColorChanged(game, gameView, this, eventData);
        public void OnModelEventAvatarSkinColorChanged(ModelEventAvatarSkinColorChangedData eventData) => AvatarGameSubViewExt.OnModelEventAvatarSkinColorChanged(game, gameView, this, eventData);
        public void OnModelEventAvatarFaceChanged(ModelEventAvatarFaceChangedData eventData) => AvatarGameSubViewExt.OnModelEventAvatarFaceChanged(game, gameView, this, eventData);
    }
}
