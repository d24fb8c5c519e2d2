/*
 * Stores the game and game view given at initialization and hands every call (initialization,
 * per-frame update and unlock click) to RoomLockViewController along with itself. Initialize must
 * run first, because the update and click forwarders pass Game and GameView, which are null until
 * it does.
 */
using System;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A locked room's sign: what unlocking takes and the unlock button.
    /// </summary>
    public class RoomLockView : MonoBehaviour
    {
        public Action<ViewEventUnlockRoomClickedData> ViewEventUnlockRoomClicked;

        public GameObject panel;
        public Color reqMetColor;
        public Color reqNotMetColor;
        public TMP_Text roomNameText;
        public UIObjectPool uiCostPool;
        public UIButton unlockButton;
        public TMP_Text unlockReqText;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, string roomId)
        {
            Game = game;
            GameView = gameView;
            RoomLockViewController.OnInitialize(game, gameView, this, roomId);
        }

        /// <summary>
        /// Takes the owning RoomView from the caller instead of holding one. This class has no
        /// Update of its own, so something else must call this each frame.
        /// </summary>
        public void OnUpdate(RoomView roomView, float deltaTime) => RoomLockViewController.OnUpdate(Game, GameView, roomView, this, deltaTime);
        public void OnUnlockButtonClick(string roomId) => RoomLockViewController.OnUnlockButtonClick(Game, GameView, this, roomId);
    }
}
