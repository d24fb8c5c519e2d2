/*
 * Builds a row of collected-treasure slots for the cookie-cracker festival from pooled slot views.
 * Initialize empties the row and takes one slot per found treasure, showing each at once. It then
 * adds one blank slot per hidden treasure, so the row holds found slots first and hidden slots
 * after. RegisterTreasure moves LastRevealedIndex forward by one and writes a value into the slot
 * at that index. RevealTreasure then plays the animated reveal on a slot, copying the sprite from
 * a treasure view. LastRevealedIndex carries over between calls, so Initialize must run before
 * RegisterTreasure.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using Miraren;
using Miraren.Audio;
using Miraren.Util;
using Miraren.UI;
using Miraren.Numeric;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.View
{
    public static class CookieCrackerCollectedTreasureListViewExt
    {
        public static void Initialize(BaseGame game, BaseGameView gameView, CookieCrackerCollectedTreasureListView listView, List<CookieCrackerTreasure> foundTreasures, List<CookieCrackerTreasure> hiddenTreasures)
        {
            // Set to -1 because RegisterTreasure increments before indexing, so its first call
            // reads slot 0.
            listView.LastRevealedIndex = -1;
            // Creates the list on first use and clears it on later calls, so slots from an earlier
            // Initialize never remain.
            if (listView.CollectedTreasureViews == null)
            {
                listView.CollectedTreasureViews = new List<CookieCrackerCollectedTreasureView>();
            }
            else
            {
                listView.CollectedTreasureViews.Clear();
            }
            // Returns every slot view to the pool before new ones are taken; without this, each
            // Initialize would draw more views on top of the earlier ones.
            listView.collectedTreasureViewPool.ReleaseAll();

            for (int index = 0; index < foundTreasures.Count; index++)
            {
                CookieCrackerCollectedTreasureView collectedView = listView.collectedTreasureViewPool.Get<CookieCrackerCollectedTreasureView>();
                RevealTreasureInstant(game, gameView, listView, collectedView, foundTreasures[index]);
                listView.CollectedTreasureViews.Add(collectedView);
            }

            // Hidden treasures get a slot with nothing set on it. For example, 2 found and 3
            // hidden give 5 slots, with the hidden ones at indices 2 to 4.
            for (int index = 0; index < hiddenTreasures.Count; index++)
            {
                CookieCrackerCollectedTreasureView collectedView = listView.collectedTreasureViewPool.Get<CookieCrackerCollectedTreasureView>();
                listView.CollectedTreasureViews.Add(collectedView);
            }
        }

        public static CookieCrackerCollectedTreasureView RegisterTreasure(CookieCrackerCollectedTreasureListView listView, CookieCrackerTreasure treasure)
        {
            // There is no bounds check: calling this more times than there are slots makes the
            // list indexer throw.
            listView.LastRevealedIndex++;
            CookieCrackerCollectedTreasureView collectedView = listView.CollectedTreasureViews[listView.LastRevealedIndex];
            collectedView.valueText.SetText(treasure.value.ToString());
            return collectedView;
        }

        public static void RevealTreasure(BaseGame game, BaseGameView gameView, CookieCrackerCollectedTreasureListView listView, CookieCrackerTreasureView treasureView, CookieCrackerCollectedTreasureView collectedView)
        {
            // The value text is not set here; this method relies on RegisterTreasure having
            // written it to the same slot.
            AudioTrigger.PlaySound("SFX_RewardGain_Quick");

            SpecType festivalCurrency = FestivalController.GetCurFestivalController(game).GetFestivalCurrency();
            // The resource display is set to the festival currency with an amount of zero.
            collectedView.uiResource.Initialize(game, festivalCurrency, IdleNum.zero);

            collectedView.candyRndr.SetAndUpdateSprite(treasureView.candyRndr.sprite);
            collectedView.anim.SetTrigger("Reveal");

            // A pooled reveal effect is placed at the slot's world position.
            listView.revealVfxPool.Get().transform.position = collectedView.transform.position;
        }

        public static void RevealTreasureInstant(BaseGame game, BaseGameView gameView, CookieCrackerCollectedTreasureListView listView, CookieCrackerCollectedTreasureView collectedView, CookieCrackerTreasure treasure)
        {
            // The as cast gives null if the current festival controller is not a cookie-cracker
            // controller, and the next line would then throw.
            FestivalCookieCrackerController festivalController = FestivalController.GetCurFestivalController(game) as FestivalCookieCrackerController;
            CookieCrackerTreasureTileSet tileSet = festivalController.GetTileSetCollection().GetTileSetById(treasure.tileSetId) as CookieCrackerTreasureTileSet;
            // The prefab is loaded only so its candy sprite can be copied onto the slot.
            CookieCrackerTreasureView treasureView = tileSet.prefabAsset.GetPrefab<CookieCrackerTreasureView>();

            SpecType festivalCurrency = festivalController.GetFestivalCurrency();
            collectedView.uiResource.Initialize(game, festivalCurrency, IdleNum.zero);

            collectedView.candyRndr.SetAndUpdateSprite(treasureView.candyRndr.sprite);
            // Uses the RevealInstant trigger, unlike the Reveal trigger of the animated path,
            // because this slot is filled without the play-by-play reveal.
            collectedView.anim.SetTrigger("RevealInstant");
            collectedView.valueText.SetText(treasure.value.ToString());

            // The cached prefab is released once its sprite has been copied.
            tileSet.prefabAsset.UnloadCachedPrefab();
        }
    }
}
