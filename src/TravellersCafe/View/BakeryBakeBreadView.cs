/*
 * The bakery oven screen keeps the Unity references and baking state, and passes every event on to
 * BakeryBakeBreadViewController together with itself and the stored game context. Initialize must
 * run first, because every later call forwards the Context it saves. The fields are shared state
 * that the controller reads and writes: isBaking, tapCount against targetTapCount, and the
 * bakedBreads shown on the made-bread anchors. BakeBread returns an IEnumerator, so the bake only
 * advances when it is started as a coroutine.
 */
using System.Collections;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The bakery oven: bake bread (tapping speeds it up), the breads made and in storage, and the bake and ad costs.
    /// </summary>
    public partial class BakeryBakeBreadView : UIOverlay
    {
        public UIButton adsButton;
        public UIAnchor anchorBakeAlert;
        public UIAnchor anchorMadeBread;
        public UIAnchor[] anchorMadeBreads;
        public UIAnchor anchorOven;
        public UIButton bakeButton;
        public Bread[] bakedBreads;
        public UnitInfo bakerUnitInfo;
        public UIButton collectBreadButton;
        public TMP_Text critText;
        public bool isBaking;
        public Animator ovenAnim;
        public UITextInt storageCountText;
        public Transform storageTrans;
        public UIButton tapButton;
        /// <summary>
        /// Counts the taps on the oven during the current bake; the controller compares it with
        /// targetTapCount.
        /// </summary>
        public int tapCount;
        public UIObjectPool tapVfxPool;
        public int targetTapCount;
        public UIResource uiAdsCost;
        public UIChest uiBakeCost;
        public UIResource uiFlourCount;

        public GameLogicContext Context { get; private set; }

        /// <summary>
        /// Context is stored before the controller's initialization, so the controller and every
        /// later forwarded event see the same context.
        /// </summary>
        public void Initialize(GameLogicContext context)
        {
            Context = context;
            BakeryBakeBreadViewController.OnInitialize(context, this);
        }

        public void OnFocus() => BakeryBakeBreadViewController.OnFocus(Context, this);
        public void OnAnimEvent(string animEvent) => BakeryBakeBreadViewController.OnAnimEvent(Context, this, animEvent);
        public void UpdateStorageCount(int breadCount) => BakeryBakeBreadViewController.UpdateStorageCount(Context, this, breadCount);
        /// <summary>
        /// Builds the controller's bake sequence; nothing runs until the result is started as a
        /// coroutine.
        /// </summary>
        public IEnumerator BakeBread() => BakeryBakeBreadViewController.BakeBread(Context, this);
        public void OnAdsButtonClick() => BakeryBakeBreadViewController.OnAdsButtonClick(Context, this);
        public void OnBakeButtonClick() => BakeryBakeBreadViewController.OnBakeButtonClick(Context, this);
        public void OnTapButtonClick() => BakeryBakeBreadViewController.OnTapButtonClick(Context, this);
        public void OnStorageButtonClick() => BakeryBakeBreadViewController.OnStorageButtonClick(Context, this);
        public void OnCollectBreadButtonClick() => BakeryBakeBreadViewController.OnCollectBreadButtonClick(Context, this);
        /// <summary>
        /// Overrides the overlay's own close handling so the controller decides what happens when
        /// the screen closes.
        /// </summary>
        public override void OnCloseButtonClick() => BakeryBakeBreadViewController.OnCloseButtonClick(Context, this);
    }
}
