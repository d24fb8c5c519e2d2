/*
 * The treasure hunt overlay, holding the map view, the auto dig panel and an input blocker. It
 * forwards every event to TreasureHuntOverlayController with the stored context. Initialize must
 * come before OnOpened and before the click, dig and resource-update handlers. SetIsInteractable
 * and RefreshMap need no context and pass only the overlay, and Unload passes only itself.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The treasure hunt: the map to dig on, auto dig and the bonus rewards.
    /// </summary>
    public partial class TreasureHuntOverlay : UIOverlay
    {
        public GameObject autoDigPanel;
        public Animation autoDigPanelAnim;
        public GameLogicContext context;
        public GameObject inputBlocker;
        public TreasureHuntMapView mapView;
        public UITextInt uiAutoDigCost;

        public GameLogicContext Context { get; private set; }

        public void Initialize(GameLogicContext context)
        {
            Context = context;
            // The public field and the Context property hold the same context, so code reading
            // either one gets it.
            this.context = context;
            TreasureHuntOverlayController.Initialize(context, this);
        }

        public void OnOpened() => TreasureHuntOverlayController.OnOpened(Context, this);
        public void Unload() => TreasureHuntOverlayController.Unload(this);
        public void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => TreasureHuntOverlayController.OnModelEventResourceUpdated(Context, this, eventData);
        public void OnAutoDigButtonClick() => TreasureHuntOverlayController.OnAutoDigButtonClick(Context, this);
        public void SetIsInteractable(bool isInteractable) => TreasureHuntOverlayController.SetIsInteractable(this, isInteractable);
        public void RefreshMap(TreasureHuntMap map) => TreasureHuntOverlayController.RefreshMap(this, map);
        public void OnDigTreasureHuntMap(TreasureHuntDigSpotView digSpotView) => TreasureHuntOverlayController.OnDigTreasureHuntMap(Context, this, digSpotView);
    }
}
