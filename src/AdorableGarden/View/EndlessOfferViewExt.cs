/*
 * Drives the endless-offer panel, a row of item views with one view per placement, where only the
 * slot-0 offer (the one right after the last bought index) can be claimed. Initialize rebuilds the
 * item views and starts one long-lived coroutine that plays queued animations one at a time. The
 * opening slide and each purchase's reward-and-slide sequence both go onto that queue, so they
 * never overlap. A click first checks that the offer is the next unbought one, then requests the
 * purchase directly or after a buy-confirm dialog. Model events rebuild or close the panel, and
 * OnUnload stops coroutines and clears the queue so a later Initialize starts fresh.
 */
using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
  public class EndlessOfferViewExt
  {
    public static void Initialize(Model.GardenGame game, GardenGameView gameView, EndlessOfferView offerView)
    {
      // Turns input back on in case an earlier PlayMove was stopped while it had raycasts blocked.
      offerView.canvasGroup.blocksRaycasts = true;
      UpdateTimer(game, gameView, offerView);
      if (offerView.ItemViews == null)
        offerView.ItemViews = new List<EndlessOfferItemView>();
      else
      {
        // Views from an earlier Initialize are unloaded and destroyed, so a rebuild never stacks
        // duplicate objects.
        foreach (EndlessOfferItemView itemView in offerView.ItemViews)
        {
          if (itemView != null)
          {
            itemView.Unload();
            UnityEngine.Object.Destroy(itemView.gameObject);
          }
        }
        offerView.ItemViews.Clear();
      }
      // Creates one view per placement, all hidden; a view is enabled below only when an offer
      // exists for its slot.
      for (int placementIndex = 0; placementIndex < offerView.offerPlacements.Length; ++placementIndex)
      {
        EndlessOfferItemView itemView = offerView.itemViewPrefab.Instantiate<EndlessOfferItemView>();
        itemView.gameObject.SetActive(false);
        PlaceItemView(offerView, itemView, placementIndex);
        // Clearing before subscribing leaves exactly one handler, which receives the offer index
        // the item view reports.
        itemView.onButtonClick = null;
        itemView.onButtonClick += offerIndex => OnItemViewButtonClick(game, gameView, offerView, offerIndex);
        offerView.ItemViews.Add(itemView);
      }
      int boughtIndex = game.storeManager.endlessOfferData.boughtIndex;
      // Fills views 1..N-1 with the offers after the bought index and leaves view 0 hidden. The
      // queued PlayMove then rotates view 0 to the end, so every offer shifts one slot left.
      // Example: with 4 placements and boughtIndex 2, views 1..3 get offers 3, 4 and 5. After the
      // move, slot 0 holds offer 3 and becomes claimable.
      for (int index = 0; index < offerView.offerPlacements.Length - 1; ++index)
      {
        int offerIndex = boughtIndex + index + 1;
        int itemViewIndex = index + 1;
        SkyStore.SkyEndlessOffer offer = game.GetEndlessOffer(offerIndex);
        if (offer == null)
          offerView.ItemViews[itemViewIndex].gameObject.SetActive(false);
        else
        {
          offerView.ItemViews[itemViewIndex].gameObject.SetActive(true);
          InitializeItemView(game, gameView, offerView, offer, itemViewIndex);
        }
      }
      // Only one main coroutine runs at a time. OnUnload nulls it after stopping coroutines, so
      // the next Initialize starts a new one.
      if (offerView.MainCoroutine == null)
        offerView.MainCoroutine = offerView.StartCoroutine(RunMainCoroutine(game, gameView, offerView));
      QueueItemAnimation(offerView, PlayMove(game, gameView, offerView));
    }

    public static void OnUnload(Model.GardenGame game, GardenGameView gameView, EndlessOfferView offerView)
    {
      foreach (EndlessOfferItemPlacement offerPlacement in offerView.offerPlacements)
      {
        if (offerPlacement != null)
          offerPlacement.Unload();
      }
      offerView.StopAllCoroutines();
      offerView.MainCoroutine = null;
      offerView.ItemAnimQueue?.Clear();
      offerView.canvasGroup.blocksRaycasts = true;
    }

    public static void OnUpdateFourFPS(Model.GardenGame game, GardenGameView gameView, EndlessOfferView offerView)
    {
      UpdateTimer(game, gameView, offerView);
    }

    public static void OnModelEventEndlessOfferChanged(Model.GardenGame game, GardenGameView gameView, EndlessOfferView offerView, ModelEventEndlessOfferChangedData eventData)
    {
      // An empty new event id means no offer event remains, so the panel closes instead of
      // rebuilding.
      if (string.IsNullOrEmpty(eventData.newEventId))
      {
        offerView.RequestClose();
      }
      else
      {
        offerView.Initialize(game, gameView);
      }
    }

    public static void OnModelEventEndlessOfferPurchased(Model.GardenGame game, GardenGameView gameView, EndlessOfferView offerView, ModelEventEndlessOfferPurchasedData eventData)
    {
      // The purchase animation is queued rather than started, so it waits for any slide still
      // playing.
      var animationCoroutine = OnOfferPurchased(game, gameView, offerView, eventData.claimed);
      QueueItemAnimation(offerView, animationCoroutine);
    }

    /// <summary>
    /// Yields every frame. When the queue has entries, it drains them front to back and waits for
    /// each animation coroutine to finish before starting the next. Each entry is removed before it
    /// starts, so animations queued in the meantime run after it.
    /// </summary>
    private static IEnumerator RunMainCoroutine(Model.GardenGame game, GardenGameView gameView, EndlessOfferView offerView)
    {
      while (true)
      {
        if (offerView.ItemAnimQueue == null)
        {
          yield return null;
        }
        else
        {
          if (offerView.ItemAnimQueue.Count == 0)
          {
            yield return null;
          }
          else
          {
            while (offerView.ItemAnimQueue != null && offerView.ItemAnimQueue.Count != 0)
            {
              var animationCoroutine = offerView.ItemAnimQueue[0];
              offerView.ItemAnimQueue.RemoveAt(0);
              yield return offerView.StartCoroutine(animationCoroutine);
            }
          }
        }
      }
    }

    /// <summary>
    /// Null coroutines are ignored. The list is created on first use, and the main loop simply
    /// yields while it is still null.
    /// </summary>
    private static void QueueItemAnimation(EndlessOfferView offerView, IEnumerator toQueue)
    {
      if (toQueue == null)
        return;
      if (offerView.ItemAnimQueue == null)
        offerView.ItemAnimQueue = new List<IEnumerator>();
      offerView.ItemAnimQueue.Add(toQueue);
    }

    private static void InitializeItemView(Model.GardenGame game, GardenGameView gameView, EndlessOfferView offerView, SkyStore.SkyEndlessOffer offer, int placementIndex)
    {
      EndlessOfferItemView itemView = offerView.ItemViews[placementIndex];
      itemView.Initialize(game, gameView, offer);
      // Only slot 0 is claimable. Initialize fills slots 1 and up, so views set up here start
      // unclaimable.
      itemView.SetIsCanClaim(placementIndex == 0);

      PlaceItemView(offerView, itemView, placementIndex);
    }

    /// <summary>
    /// Binds a view to a placement: the view is parented under the placement's itemParent without
    /// keeping its world position, and its curve follower gets the placement's curve.
    /// </summary>
    private static void PlaceItemView(EndlessOfferView offerView, EndlessOfferItemView itemView, int placementIndex)
    {
      EndlessOfferItemPlacement itemPlacement = offerView.offerPlacements[placementIndex];
      itemPlacement.SetItemView(itemView);
      itemView.transform.SetParent(itemPlacement.itemParent, false);
      itemView.curveFollow.curve = itemPlacement.curveToPlacement;
    }

    private static void OnItemViewButtonClick(Model.GardenGame game, GardenGameView gameView, EndlessOfferView offerView, int offerIndex)
    {
      int boughtIndex = game.storeManager.endlessOfferData.boughtIndex;
      // Only the offer right after the last bought one can be claimed; clicking a later one shows
      // a localized prompt instead.
      bool isNextIndex = offerIndex == boughtIndex + 1;
      if (!isNextIndex)
      {
        global::MetaManager.instance.view.GetSubView<SystemTextSubView>().ShowSystemText(ScriptLocalization.EndlessOffer.ClaimPrevious);
        return;
      }
      SkyStore.SkyEndlessOffer offer = game.GetEndlessOffer(offerIndex);
      if (offer == null)
        return;
      // A missing cost or a PureFree cost skips the confirmation dialog.
      bool canPurchase = offer.cost == null || offer.cost.specType == Loot.SpecType.PureFree;
      if (canPurchase)
      {
        gameView.ViewEventEndlessOfferPurchaseRequested?.Invoke(
          EventDataPool.instance.GetViewEventEndlessOfferPurchaseRequestedData(offerIndex));
      }
      else
      {
        var confirmDialog = ViewStoreUtil.OpenBuyConfirmDialog(game, gameView, new Loot.LootChest[1] { offer.buy }, offer.cost, null, null, null);
        // The purchase request is raised only when the player accepts; closing the dialog any
        // other way sends nothing.
        confirmDialog.AcceptCallback = () =>
        {
          confirmDialog.RequestClose();
          gameView.ViewEventEndlessOfferPurchaseRequested?.Invoke(
            EventDataPool.instance.GetViewEventEndlessOfferPurchaseRequestedData(offerIndex));
        };
      }
    }

    private static void UpdateTimer(Model.GardenGame game, GardenGameView gameView, EndlessOfferView offerView)
    {
      Int64 endUnix = game.GetEndlessOfferEndAt();
      Int64 currentUnix = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
      // Remaining seconds are clamped at zero, so an expired offer shows zero instead of a
      // negative span.
      Int64 timeSeconds = endUnix - currentUnix;
      if (timeSeconds < 0)
        timeSeconds = 0;
      TimeSpan time = TimeSpan.FromSeconds(timeSeconds);
      string timeStr = TimeUtil.GetTimeSpanString(time);
      offerView.timerText.SetText(timeStr);
    }

    /// <summary>
    /// Blocks input for the whole slide. If the coroutine is stopped midway, raycasts stay off
    /// until Initialize or OnUnload turns them back on. The bought index is read before the
    /// animation wait.
    /// </summary>
    private static IEnumerator PlayMove(Model.GardenGame game, GardenGameView gameView, EndlessOfferView offerView)
    {
      offerView.canvasGroup.blocksRaycasts = false;
      int boughtIndex = game.storeManager.endlessOfferData.boughtIndex;
      offerView.anim.SetTrigger("Move");
      yield return ViewAnimUtil.WaitForAnimStateTag(offerView.anim, "Done");
      // Once the "Done" tag is reached, the first view moves to the end of the list and is hidden.
      // Every view is then re-placed at its new index, so list order and placement order stay in
      // step.
      EndlessOfferItemView leftItemView = offerView.ItemViews[0];
      if (leftItemView != null)
      {
        offerView.ItemViews.RemoveAt(0);
        offerView.ItemViews.Add(leftItemView);
        leftItemView.gameObject.SetActive(false);
      }
      for (int i = 0; i < offerView.ItemViews.Count; i++)
      {
        var itemView = offerView.ItemViews[i];
        PlaceItemView(offerView, itemView, i);
      }
      // Slot 0 is highlighted and made claimable only when another unbought offer exists.
      bool hasEndless = game.GetEndlessOffer(boughtIndex + 1) != null;
      if (hasEndless)
      {
        offerView.anim.SetTrigger("Highlight");
        offerView.ItemViews[0].SetIsCanClaim(true);
      }
      offerView.canvasGroup.blocksRaycasts = true;
    }

    private static IEnumerator OnOfferPurchased(Model.GardenGame game, GardenGameView gameView, EndlessOfferView offerView, List<Loot.LootResult> lootResults)
    {
      LootGainSubView lootGainSub = global::MetaManager.instance.view.GetSubView<LootGainSubView>();
      // A single result whose type supports fly-up flies from placement 0's screen position
      // without waiting; any other result waits for the chest-opening sequence.
      if (lootResults.Count == 1 && lootResults[0].original != null && lootGainSub.IsSupportFlyUp(lootResults[0].original.specType))
      {
        Vector2 screenPos = offerView.GetCanvas().worldCamera.WorldToScreenPoint(offerView.offerPlacements[0].transform.position);
        lootGainSub.FlyUpLoot(game, gameView, lootResults[0].original, screenPos);
      }
      else
      {
        yield return UIChestOpeningViewExt.PlayChestOpening(game, gameView, lootResults);
      }
      // The bought index has advanced by now, but slot 0 still shows the bought offer. The last
      // view, hidden by the previous move, is refilled with the offer N-1 places past the new
      // bought index. Example: with 4 placements and new bought index 3, offer 6 goes into view 3.
      int newBoughtIndex = game.storeManager.endlessOfferData.boughtIndex;
      int lastEndlessIndex = newBoughtIndex + offerView.offerPlacements.Length - 1;
      var offer = game.GetEndlessOffer(lastEndlessIndex);
      int itemViewIndex = offerView.ItemViews.Count - 1;
      EndlessOfferItemView itemView = offerView.ItemViews[itemViewIndex];
      if (offer == null)
      {
        // If that offer is missing, views are unloaded and hidden from the end backward until one
        // whose offer exists is reached.
        while (offer == null && itemViewIndex >= 0)
        {
          itemView.Unload();
          itemView.gameObject.SetActive(false);
          lastEndlessIndex--;
          itemViewIndex--;
          offer = game.GetEndlessOffer(lastEndlessIndex);
          itemView = offerView.ItemViews[itemViewIndex];
        }
      }
      else
      {
        itemView.gameObject.SetActive(true);
        itemView.Initialize(game, gameView, offer);
        itemView.SetIsCanClaim(false);
      }
      // With no next offer the panel closes instead of sliding; otherwise PlayMove rotates the
      // bought offer out of slot 0.
      offer = game.GetEndlessOffer(newBoughtIndex + 1);
      if (offer == null)
      {
        offerView.RequestClose();
        yield break;
      }
      yield return PlayMove(game, gameView, offerView);

    }
  }
}
