/*
 * Drives the auto-upgrade hold button for the garden game. OnInitialize stores the game and view,
 * subscribes to resource updates and to changes of the cached auto-upgrade option, then lets
 * AutoUpgradeHudButtonExt set up the UI. OnUnload detaches both handlers before the helper's own
 * teardown. The long-press calls and both event handlers forward with the stored references, and
 * the public fields below are state the helper keeps between those calls.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// HUD hold-button that buys the best next garden upgrade (floor level or perk) and shows it.
    /// </summary>
    public class AutoUpgradeHudButton : MonoBehaviour
    {
        public UIButton button;
        public UILongPressButton upgradeButton;
        public GameObject canUpgradePanel;
        public GameObject cannotUpgradePanel;
        public TMP_Text levelText;
        public Image levelBg;
        public Color levelBgCanUpgradeColor;
        public Color levelBgCannotUpgradeColor;
        public UIResourceInfo uiCost;
        public UIAnchor anchorAlert;
        public RenderToUITargetAnchor cropThumbnailAnchor;
        public CanvasGroup thumbnailCanvasGroup;
        public SkyAssetSpriteRenderer thumbnailRndr;
        /// <summary>
        /// Render ids of the crop thumbnails made so far, by floor id.
        /// </summary>
        public Dictionary<string, uint> CropRenderSrcIds = new Dictionary<string, uint>();
        /// <summary>
        /// Paired with CachedScrollPos, it says whether a stored scroll position exists at all.
        /// </summary>
        public bool IsHaveCachedScrollPos;
        public float CachedScrollPos;
        /// <summary>
        /// Holds the running scroll coroutine so that it can still be reached after it has started.
        /// </summary>
        public Coroutine ScrollToCachedCoroutine;
        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            // Each handler is removed before it is added, so calling OnInitialize again still
            // leaves one subscription each.
            game.ModelEventResourceUpdated -= OnModelEventResourceUpdated;
            game.ModelEventResourceUpdated += OnModelEventResourceUpdated;
            game.ModelEventCachedAutoUpgradeOptionChanged -= OnModelEventCachedAutoUpgradeOptionChanged;
            game.ModelEventCachedAutoUpgradeOptionChanged += OnModelEventCachedAutoUpgradeOptionChanged;
            AutoUpgradeHudButtonExt.OnInitialize(game, gameView, this);
        }

        public void OnUnload()
        {
            // Uses the game stored by OnInitialize; if this runs before OnInitialize, game is null
            // and it throws.
            game.ModelEventResourceUpdated -= OnModelEventResourceUpdated;
            game.ModelEventCachedAutoUpgradeOptionChanged -= OnModelEventCachedAutoUpgradeOptionChanged;
            AutoUpgradeHudButtonExt.OnUnload(game, gameView, this);
        }

        public void OnButtonPress() => AutoUpgradeHudButtonExt.OnButtonPress(game, gameView, this);
        public void OnButtonPressTick() => AutoUpgradeHudButtonExt.OnButtonPressTick(game, gameView, this);
        public void OnButtonRelease() => AutoUpgradeHudButtonExt.OnButtonRelease(game, gameView, this);
        void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => AutoUpgradeHudButtonExt.OnModelEventResourceUpdated(game, gameView, this, eventData);
        /// <summary>
        /// This handler is public, while the resource handler is private; OnInitialize attaches
        /// both.
        /// </summary>
        public void OnModelEventCachedAutoUpgradeOptionChanged(ModelEventCachedAutoUpgradeOptionChangedData eventData) => AutoUpgradeHudButtonExt.OnModelEventCachedAutoUpgradeOptionChanged(game, gameView, this, eventData);
    }
}
