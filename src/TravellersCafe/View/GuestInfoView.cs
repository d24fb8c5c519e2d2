using Miraren.TravellersCafe.Core;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A guest's info overlay: the guest and its bonuses.
    /// </summary>
    public class GuestInfoView : UIOverlay
    {
        public UIObjectPool bonusTextPool;
        public UnitInfo guestInfo;
        public UIObjectPool reqTextPool;
        public UIButton shareButton;
        public CanvasGroup widget;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        /// <summary>
        /// A blank prefab has no parts: the info view's parts are made here, and the share button shares the guest.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            shareButton.onClick.AddListener(OnShareButtonClick);
        }

        public void Initialize(CoreGame game, CoreGameView gameView, string guestId)
        {
            Game = game;
            GameView = gameView;
            GuestInfoViewController.OnInitialize(game, gameView, this, guestId);
        }

        public void OnUnload() => GuestInfoViewController.OnUnload(Game, GameView, this);
        public void SetIsInteractable(bool isInteractable) => GuestInfoViewController.SetIsInteractable(Game, GameView, this, isInteractable);
        public void OnShareButtonClick() => GuestInfoViewController.OnShareButtonClick(Game, GameView, this);
    }
}
