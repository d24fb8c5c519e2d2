/*
 * The HUD button for decor sets. Initialize stores the game and view and hands setup to
 * DecorSetButtonViewController. Refresh, the tap and the room-updated and set-claimed model events
 * go to the same controller, along with this button's thumbnail anchor, progress bar and name
 * text.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The HUD button to the decor sets, with the current set's progress.
    /// </summary>
    public class DecorSetButtonView : MonoBehaviour
    {
        public UIAnchor anchorThumbnail;
        public Animator anim;
        public UIButton button;
        public SkyAssetPrefab decorSetOverlayPrefab;
        public UIProgressBar progressBar;
        public TMP_Text setNameText;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView)
        {
            Game = game;
            GameView = gameView;
            DecorSetButtonViewController.OnInitialize(game, gameView, this);
        }

        public void OnRefresh() => DecorSetButtonViewController.OnRefresh(Game, GameView, this);
        public void OnButtonClick() => DecorSetButtonViewController.OnButtonClick(Game, GameView, this);
        /// <summary>
        /// This class does not subscribe these two handlers to the model events itself, unlike
        /// FairyInfoView. They run only when something calls them.
        /// </summary>
        public void OnModelEventCurRoomUpdated(ModelEventCurRoomUpdatedData eventData) => DecorSetButtonViewController.OnModelEventCurRoomUpdated(Game, GameView, this, eventData);
        public void OnModelEventDecorSetClaimed(ModelEventDecorSetClaimedData eventData) => DecorSetButtonViewController.OnModelEventDecorSetClaimed(Game, GameView, this, eventData);
    }
}
