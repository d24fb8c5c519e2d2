/*
 * Dialog for a tower bomb, offering a gem defuse, an ad defuse or giving up. Awake fills any
 * unassigned part with a new child object and hooks the three buttons to their handlers.
 * Initialize stores the game, view and three optional callbacks, then gives the mediator, grid
 * data, ad availability and gem cost to UITowerBombDialogExt. All handlers forward to that class
 * with the stored state.
 */
using DG.Tweening;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using Miraren.UI;
using RandomUtil;
using RedBlueGames.Tools.TextTyper;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UITowerBombDialogExt holds its logic.
    /// </summary>
    public class UITowerBombDialog : UIOverlay
    {
        public Func<bool> AdsBtnCallback { get; set; }
        public UICostButton AdsButton;
        public UIAnchor AnchorResourceList;
        public Func<bool> CloseBtnCallback { get; set; }
        public UIObjectPool DiscoveredRewardsPool;
        public UICostButton GemsButton;
        public Button GiveUpButton;
        public Func<bool> GemsDefuseBtnCallback { get; set; }

        GardenGame game;
        GardenGameView gameView;

        /// <summary>
        /// A blank prefab has no parts: the two defuse buttons, the give-up button, the resource list anchor and the
        /// rewards pool are made here, as the prefab's children; each button's click reaches its handler.
        /// </summary>
        void Awake()
        {
            // A part set in the inspector is kept; only a null one is replaced by a new child of
            // that name.
            AdsButton = AdsButton != null ? AdsButton : Part<UICostButton>("AdsButton");
            GemsButton = GemsButton != null ? GemsButton : Part<UICostButton>("GemsButton");
            GiveUpButton = GiveUpButton != null ? GiveUpButton : Part<Button>("GiveUpButton");
            AnchorResourceList = AnchorResourceList != null ? AnchorResourceList : Part<UIAnchor>("AnchorResourceList");
            DiscoveredRewardsPool = DiscoveredRewardsPool != null ? DiscoveredRewardsPool : Part<UIObjectPool>("DiscoveredRewardsPool");
            // The cost buttons take their handler by assignment, which replaces any earlier one,
            // while the plain Button adds a listener to its onClick event.
            AdsButton.onClick = OnDefuseAdsButtonClick;
            GemsButton.onClick = OnDefuseGemsButtonClick;
            GiveUpButton.onClick.AddListener(OnGiveUpButtonClick);
        }

        /// <summary>
        /// Creates a new child named partName, keeping local transform values (SetParent with
        /// worldPositionStays false), and returns its T, adding the component when the object has
        /// none.
        /// </summary>
        T Part<T>(string partName) where T : Component
        {
            GameObject part = new GameObject(partName);
            part.transform.SetParent(transform, false);
            return part.GetComponent<T>() ?? part.AddComponent<T>();
        }

        /// <summary>
        /// The game and view are cast with as, so a BaseGame that is not a GardenGame is stored as
        /// null. The callbacks default to null, and joinButtonCallback becomes CloseBtnCallback.
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, PetTowerData gridData, EventsData.EventMediator mediator, bool isAdsAvaliable, int defuseGemsCost,
            Func<bool> clickGemsCallback = null, Func<bool> clickAdCallback = null, Func<bool> joinButtonCallback = null)
        {
            this.game = game as GardenGame;
            this.gameView = gameView as GardenGameView;
            GemsDefuseBtnCallback = clickGemsCallback;
            AdsBtnCallback = clickAdCallback;
            CloseBtnCallback = joinButtonCallback;
            // Passes the cast fields, not the parameters, so the Ext class sees the same
            // possibly-null values the handlers will pass later.
            UITowerBombDialogExt.Initialize(this.game, this.gameView, this, mediator, gridData, isAdsAvaliable, defuseGemsCost);
        }

        public void OnUnload() => UITowerBombDialogExt.OnUnload(game, gameView, this);
        public void OnGiveUpButtonClick() => UITowerBombDialogExt.OnGiveUpButtonClick(game, gameView, this);
        public void OnDefuseAdsButtonClick() => UITowerBombDialogExt.OnDefuseAdsButtonClick(game, gameView, this);
        public void OnDefuseGemsButtonClick() => UITowerBombDialogExt.OnDefuseGemsButtonClick(game, gameView, this);
    }
}
