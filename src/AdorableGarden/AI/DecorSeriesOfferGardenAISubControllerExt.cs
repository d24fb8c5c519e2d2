using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Analytics;
using Miraren.Numeric;
using Miraren.SkyStore;
using Miraren.Util.Config;
using UnityException = UnityEngine.UnityException;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The Decor Series offer: items of a festival or general decor set, sold as a series of
    /// steps in the daily decor shop, one step after the other.
    /// State: DecorSeriesOfferData.
    /// </summary>
    public static class DecorSeriesOfferGardenAISubControllerExt
    {
        public const string ANALYTICS_EVENT = "DecorSeries";

        public const string DECOR_SERIES_POPUP_ID = "DecorSeries";

        /// <summary>popup cooldown in seconds (12 hours).</summary>
        public const int DECOR_SERIES_POPUP_CD_SEC = 12 * 60 * 60;

        /// <summary>Our House progress required to unlock the series.</summary>
        public const int UNLOCK_MAIN_CHAPTER = 0;
        public const int UNLOCK_SUB_CHAPTER = 1;

        static IapProduct[] endlessProducts;


        /// <summary>
        /// Builds the offer when the current shop window has changed.
        /// </summary>
        public static void OnUpdateFourFPS( DecorSeriesOfferGardenAISubController subController, LogicContext context, Single deltaTime )
        {
            GardenLogicContext sgContext = context as GardenLogicContext;
            // OnUpdateFourFPS checks IsUnlocked first so locked players never reach Generate.
            // Generate checks it again because ForceNewSeries calls it directly.
            if( !IsUnlocked( sgContext.Game ) )
                return;
            DecorSeriesOfferData data = sgContext.Game.storeManager.decorSeriesOfferData;
            String currentWindowId = DailyDecorShopController.GetCurrentWindowId();
            // Generate stores the window id even when it gives up or comes up short. So this
            // rebuilds at most once per window, not on every tick.
            if( data.windowId != currentWindowId )
                Generate( sgContext.Game );
        }

        /// <summary>
        /// Debug: rebuilds the current window's offer.
        /// </summary>
        public static void ForceNewSeries( GardenGame game )
        {
            Generate( game );
        }

        /// <summary>
        /// The series is enabled, the player reached the required Our House progress and
        /// completed the Our House tutorial.
        /// </summary>
        public static Boolean IsUnlocked( BaseGame game )
        {
            GardenGame gg = game as GardenGame;
            if( gg == null )
                return false;
            if( !ConfigUtilExt.IsOctober2026_DecorSeries() )
                return false;
            Int32 ourHouseChapter = game.playerStatsManager.GetPlayerStat<Int32>( PlayerStat.OurHouseChapter );
            Int32 ourHouseSubChapter = game.playerStatsManager.GetPlayerStat<Int32>( PlayerStat.OurHouseSubChapter );
            // Chapter 0 needs sub-chapter UNLOCK_SUB_CHAPTER or higher; any later chapter unlocks
            // at every sub-chapter. For example, 0/0 is locked, while 0/1 and 2/0 are unlocked.
            return ( 0 < ourHouseChapter || ( 0 == ourHouseChapter && UNLOCK_SUB_CHAPTER <= ourHouseSubChapter ) ) &&
                gg.guideManager.completedGuideIds.Contains( "OurHouseTutorial" );
        }

        /// <summary>
        /// The current window's offer was built with enough items.
        /// </summary>
        private static Boolean HasCurrentSeries( BaseGame game )
        {
            if( !ConfigUtilExt.IsOctober2026_DecorSeries() )
                return false;
            DecorSeriesOfferData data = game.storeManager.decorSeriesOfferData;
            if( data.windowId != DailyDecorShopController.GetCurrentWindowId() )
                return false;
            // An offer with fewer than ItemCount items stays stored for the window but counts as
            // no series. That keeps IsActive false and GetStepRewards returning null.
            return data.offerDecorIds != null && DecorSeriesBalance.ItemCount <= data.offerDecorIds.Count;
        }

        /// <summary>
        /// The series UI content (popup, shop listing) is shown: unlocked and the current
        /// window's offer was built.
        /// </summary>
        public static Boolean IsActive( BaseGame game )
        {
            return IsUnlocked( game ) && HasCurrentSeries( game );
        }

        /// <summary>
        /// The step the player can buy now (boughtStepIndex + 1), or -1 when the series is
        /// not active or all steps are bought.
        /// </summary>
        public static Int32 GetNextStepIndex( BaseGame game )
        {
            if( !IsActive( game ) )
                return -1;
            Int32 next = game.storeManager.decorSeriesOfferData.boughtStepIndex + 1;
            // For example, with StepCount 5, boughtStepIndex 3 gives 4 and boughtStepIndex 4 gives
            // -1.
            return next < DecorSeriesBalance.StepCount ? next : -1;
        }

        /// <summary>
        /// Progress: every step is bought.
        /// </summary>
        public static Boolean IsAllBought( BaseGame game )
        {
            if( !IsActive( game ) )
                return false;
            return DecorSeriesBalance.StepCount - 1 <= game.storeManager.decorSeriesOfferData.boughtStepIndex;
        }

        /// <summary>
        /// Draws a festival/general set, then picks the offer's items from it one pick per
        /// DecorSeriesBalance price bucket plus the random fill picks.
        /// </summary>
        private static void Generate( GardenGame game )
        {
            if( !IsUnlocked( game ) )
                return;
            DecorSeriesOfferData data = game.storeManager.decorSeriesOfferData;
            String windowId = DailyDecorShopController.GetCurrentWindowId();
            // Reset comes before windowId is written, so the new id survives. Every exit below,
            // including the empty-pool return, leaves this window marked as generated.
            data.Reset();
            data.windowId = windowId;
            CatalogBaseHouseTemplate catalog = DailyDecorShopGenerator.GetCatalogTemplate();
            List<CatalogGroup> poolSets = new List<CatalogGroup>();
            poolSets.AddRange( catalog.GetSets( CatalogGroupType.FestivalSet ) );
            poolSets.AddRange( catalog.GetSets( CatalogGroupType.GeneralSet ) );
            if( poolSets.Count == 0 )
            {
                SkyDebug.LogWarning( "[DecorSeriesOfferGardenAISubControllerExt.Generate] no festival or general sets in the catalog" );
                FireChanged( game );
                return;
            }
            DailyDecorGenManager gen = data.GetOrCreateGenManager();
            // Takes one value from game.rng as the seed. Every later draw for this offer comes
            // from the local Random.
            Random rng = new Random( game.rng.Range( Int32.MinValue, Int32.MaxValue ) );
            // DrawOneSet works on this copy, so poolSets stays whole for the marking below.
            List<CatalogGroup> setBag = new List<CatalogGroup>( poolSets );
            CatalogGroup set = DailyDecorShopGenerator.DrawOneSet( gen, rng, setBag, CatalogGroupType.FestivalSet );
            data.festivalSetId = set.id;
            // every set of the pool is marked, only the drawn one is kept
            List<String> setThemeIds = new List<String>( poolSets.Count );
            for( Int32 i = 0; i < poolSets.Count; i++ )
                setThemeIds.Add( poolSets[i].id );
            HashSet<String> setThemeKeep = new HashSet<String>();
            setThemeKeep.Add( set.id );
            gen.MarkSetsPicked( CatalogGroupType.FestivalSet, setThemeIds, setThemeKeep );
            HashSet<String> picked = PickItems( game, gen, rng, set );
            // Items are added in set member order, not pick order. The steps therefore slice the
            // offer in catalog order.
            for( Int32 i = 0; i < set.decorIds.Length; i++ )
            {
                if( picked.Contains( set.decorIds[ i ] ) )
                    data.offerDecorIds.Add( set.decorIds[ i ] );
            }
            
            // The short offer is only warned about and kept. HasCurrentSeries rejects it for the
            // rest of the window.
            if( data.offerDecorIds.Count < DecorSeriesBalance.ItemCount )
            {
                SkyDebug.LogWarning( "[DecorSeriesOfferGardenAISubControllerExt.Generate] " + set.id + " yielded " + data.offerDecorIds.Count + " of " + DecorSeriesBalance.ItemCount + " items; series inactive this window" );
            }
            
            // picked members and members the player does not own are marked picked
            List<String> returnToBag = new List<String>( set.decorIds.Length );
            for( Int32 i = 0; i < set.decorIds.Length; i++ )
            {
                String decorId = set.decorIds[ i ];
                if( picked.Contains( decorId ) ||
                    game.houseManager.GetHouseDecorOwnedCount( decorId ) <= 0 )
                {
                    returnToBag.Add( decorId );
                }
            }
            gen.MarkDecorsPicked( set.id, returnToBag.ToArray(), picked );
            // Fires even for a short offer, so the view can hide the series.
            FireChanged( game );
        }

        /// <summary>
        /// The base picks per price bucket, then ExtraPickCount random fill picks. Buckets are
        /// the set's member order split by DecorSeriesBalance.PriceBucketCount.
        /// </summary>
        private static HashSet<String> PickItems( GardenGame game, DailyDecorGenManager gen, Random rng, CatalogGroup set )
        {
            List<List<String>> buckets = new List<List<String>>( DecorSeriesBalance.PriceBucketCount );
            for( Int32 i = 0; i < DecorSeriesBalance.PriceBucketCount; i++ )
                buckets.Add( new List<String>() );
            // contiguous split with counts differing by at most 1
            Int32 memberCount = set.decorIds.Length;
            for( Int32 i = 0; i < memberCount; i++ )
                buckets[ i * DecorSeriesBalance.PriceBucketCount / memberCount ].Add( set.decorIds[ i ] );
            HashSet<String> picked = new HashSet<String>();
            // A base pick on an empty bucket is dropped. Only fill picks pass on to another
            // bucket.
            for( Int32 b = 0; b < DecorSeriesBalance.PriceBucketCount; b++ )
            {
                for( Int32 n = 0; n < DecorSeriesBalance.BasePicksPerBucket; n++ )
                    DrawOneItem( game, gen, rng, set.id, buckets[ b ], picked );
            }
            // random fill: ExtraPickCount distinct fill buckets; a bucket with nothing left
            // passes the pick on to the next bucket
            List<Int32> fillOrder = new List<Int32>();
            for( Int32 i = 0; i < DecorSeriesBalance.PriceBucketCount; i++ )
                fillOrder.Add( i );
            // Partial shuffle that draws ExtraPickCount distinct buckets. ExtraPickCount must not
            // exceed PriceBucketCount, or rng.Next(0) returns 0 and fillOrder[0] throws on the
            // empty list.
            Int32[] fillBuckets = new Int32[ DecorSeriesBalance.ExtraPickCount ];
            for( Int32 i = 0; i < DecorSeriesBalance.ExtraPickCount; i++ )
            {
                Int32 r = rng.Next( fillOrder.Count );
                fillBuckets[ i ] = fillOrder[ r ];
                fillOrder.RemoveAt( r );
            }
            for( Int32 i = 0; i < DecorSeriesBalance.ExtraPickCount; i++ )
            {
                for( Int32 attempt = 0; attempt < DecorSeriesBalance.PriceBucketCount; attempt++ )
                {
                    // Wraps around, so with 3 buckets and a start of 2 it tries 2, 0, 1. If every
                    // bucket is exhausted, the fill pick is lost.
                    Int32 b = ( fillBuckets[ i ] + attempt ) % DecorSeriesBalance.PriceBucketCount;
                    if( DrawOneItem( game, gen, rng, set.id, buckets[ b ], picked ) )
                        break;
                }
            }
            return picked;
        }

        /// <summary>
        /// One roulette pick from a price bucket: the TimesSinceLastPicked weight with a /200
        /// owned penalty. Returns false when the bucket is empty.
        /// </summary>
        private static Boolean DrawOneItem( GardenGame game, DailyDecorGenManager gen, Random rng, String setId, List<String> bucket, HashSet<String> picked )
        {
            if( bucket.Count == 0 )
                return false;
            List<Double> weights = new List<Double>( bucket.Count );
            Double totalWeight = 0d;
            for( Int32 i = 0; i < bucket.Count; i++ )
            {
                Int32 tsp = gen.GetDecorTimesSinceLastPicked( setId, bucket[ i ] );
                Double weight = DailyDecorShopGenerator.GetWeight( tsp );
                if( 0 < game.houseManager.GetHouseDecorOwnedCount( bucket[ i ] ) )
                    weight /= 200d;
                weights.Add( weight );
                totalWeight += weight;
            }
            // The Roulette index lines up with both weights and bucket, which are built in the
            // same order.
            Int32 r = DailyDecorShopGenerator.Roulette( rng, weights, totalWeight );
            picked.Add( bucket[ r ] );
            // Removing the item keeps later picks from this bucket from drawing it again, and
            // leaves an empty bucket for the fill pass to skip.
            bucket.RemoveAt( r );
            return true;
        }

        private static void FireChanged( GardenGame game )
        {
            game.ModelEventDecorSeriesChanged?.Invoke( EventDataPool.instance.GetModelEventDecorSeriesChangedData() );
        }
        
        /// <summary>
        /// The shop-listing cost of a step: the step's IAP product as a loot chest, or null
        /// when the step has no product.
        /// </summary>
        public static LootChest GetStepCost( Int32 step )
        {
            // Throws for an invalid step, while GetStepRewards returns null for the same input.
            // GetStepIndexOfProduct relies on every index below StepCount being valid.
            if( !DecorSeriesBalance.IsValidStep( step ) )
                throw new UnityException( "[DecorSeriesOfferGardenAISubControllerExt.GetStepCost] invalid step " + step );
            IapProduct product = DecorSeriesBalance.GetStepProduct( step, SkyStoreTemplate.GetTemplate() );
            // A null cost marks a free step, which Purchase grants directly.
            return product == null ? null : product.ToLootChest();
        }

        /// <summary>
        /// The grant contents of a step: its decor items plus the step's reward. Returns null
        /// when the step is invalid or there is no current series.
        /// </summary>
        public static List<LootChest> GetStepRewards( BaseGame game, Int32 step )
        {
            if( !DecorSeriesBalance.IsValidStep( step ) || !HasCurrentSeries( game ) )
                return null;
            DecorSeriesOfferData data = game.storeManager.decorSeriesOfferData;
            // The reward variant follows the window id, so the currency reward can differ between
            // windows.
            Int32 variant = DecorSeriesBalance.GetVariantIndex( data.windowId );
            List<LootChest> rewards = new List<LootChest>();
            // Relies on start + GetStepDecorCount(step) staying within offerDecorIds.
            // HasCurrentSeries only guarantees at least ItemCount items.
            Int32 start = DecorSeriesBalance.GetStepStartIndex( step, data.offerDecorIds.Count );
            for( Int32 j = 0; j < DecorSeriesBalance.GetStepDecorCount( step ); j++ )
                rewards.Add( LootChest.ChestHouseDecor( data.offerDecorIds[ start + j ], 1 ) );
            LootChest currency = DecorSeriesBalance.GetStepReward( variant, step );
            if( currency != null )
                rewards.Add( currency );
            return rewards;
        }

        /// <summary>
        /// Absolute unix-seconds end of the current window.
        /// </summary>
        public static Int64 GetWindowEndAt()
        {
            // Uses server time plus the seconds left, not the device clock.
            return TimeUtil.GetServerTimeNow().ToUnixTimeSeconds() + DailyDecorShopController.GetSecondsLeftInWindow();
        }

        /// <summary>
        /// Buys the next step through its IAP product; the grant arrives with the purchase
        /// confirmation (HandleIAPPurchase). A step without a product is granted directly.
        /// </summary>
        public static void Purchase( DecorSeriesOfferGardenAISubController subController, LogicContext context, Int32 step )
        {
            GardenLogicContext gContext = context as GardenLogicContext;
            BaseGame game = gContext.Game;
            if( !IsActive( game ) )
                throw new UnityException( "[DecorSeriesOfferGardenAISubControllerExt.Purchase] series is not active" );
            DecorSeriesOfferData data = game.storeManager.decorSeriesOfferData;
            // Only the next step may be bought; a repeat or skip throws before any store call.
            if( step != data.boughtStepIndex + 1 || DecorSeriesBalance.StepCount <= step )
                throw new UnityException( "[DecorSeriesOfferGardenAISubControllerExt.Purchase] step " + step + " is not the next step (bought " + data.boughtStepIndex + ")" );
            LootChest cost = GetStepCost( step );
            if( cost == null )
            {
                // Not guarded, so a failing grant throws to the caller.
                GrantStep( gContext, step, true, false );
                return;
            }
            String purchaseId = cost.GetIAPProductId();
            // The callback only logs analytics. Granting happens when the store confirmation
            // reaches HandleIAPPurchase.
            MetaManager.instance.GetSubManager<SkyStoreSubManager>().Purchase( purchaseId, result => {
                SkyAnalyticsSubManager.LogCustomEvent( ANALYTICS_EVENT, new KeyValuePair<String, Object>( "tier", step.ToString() ), new KeyValuePair<String, Object>( "iapProduct", purchaseId ) );
            } );
        }

        /// <summary>
        /// Claims a confirmed IAP product when it is one of the endless products: a step
        /// product of the current series is granted as that step, anything else is
        /// compensated with the product's own loot.
        /// </summary>
        public static Boolean HandleIAPPurchase( DecorSeriesOfferGardenAISubController subController, LogicContext context, String productId )
        {
            IapProduct product = FindEndlessProduct( productId );
            // False leaves a product that is not an endless product unclaimed by this offer.
            if( product == null )
                return false;
            GardenLogicContext gContext = context as GardenLogicContext;
            GardenGame game = gContext.Game;
            Int32 productStep = GetStepIndexOfProduct( productId );
            if( ConfigUtilExt.IsOctober2026_DecorSeries() && 0 <= productStep )
            {
                if( !HasCurrentSeries( game ) )
                {
                    // A locked player still gets the product's loot. An unlocked player with no
                    // current series (short offer or new window) leaves the purchase unclaimed
                    // here.
                    if( !IsUnlocked( game ) )
                    {
                        GrantCompensation( gContext, product, productId );
                        return true;
                    }
                    return false;
                }
                Int32 expectedStep = game.storeManager.decorSeriesOfferData.boughtStepIndex + 1;
                if( productStep == expectedStep )
                {
                    // Guarded so a failing reward does not throw out of the purchase confirmation.
                    GrantStep( gContext, productStep, true, true );
                    return true;
                }
                // make-good: the paid step is granted without advancing the series
                SkyDebug.Log( "[DecorSeriesOfferGardenAISubControllerExt.HandleIAPPurchase] make-good: " + productId + " confirmed while the next step is " + expectedStep + "; granting step " + productStep + " of the current series" );
                GrantStep( gContext, productStep, false, true );
                return true;
            }
            // Reached when the series is switched off or the product is not a step product.
            GrantCompensation( gContext, product, productId );
            return true;
        }

        /// <summary>
        /// The endless product whose per-store purchase id matches, or null.
        /// </summary>
        private static IapProduct FindEndlessProduct( String productId )
        {
            if( String.IsNullOrEmpty( productId ) )
                return null;
            // Built once and kept for the process lifetime, so later template changes are not
            // seen. A null template is not cached, and the next call tries again.
            if( endlessProducts == null )
            {
                SkyStoreTemplate template = SkyStoreTemplate.GetTemplate();
                if( template == null )
                    return null;
                endlessProducts = new IapProduct[] {
                        template.endless2, template.endless3, template.endless4, template.endless6, template.endless8, template.endless10,
                        template.endless12, template.endless14, template.endless16, template.endless18, template.endless20, template.endless22,
                        template.endless24, template.endless26, template.endless29, template.endless32, template.endless35
                };
            }
            for( Int32 i = 0; i < endlessProducts.Length; i++ )
            {
                IapProduct candidate = endlessProducts[ i ];
                if( candidate == null )
                    continue;
                // Any of the four store ids matches.
                if( ( !String.IsNullOrEmpty( candidate.idIos ) && candidate.idIos == productId ) ||
                    ( !String.IsNullOrEmpty( candidate.idAndroid ) && candidate.idAndroid == productId ) ||
                    ( !String.IsNullOrEmpty( candidate.idIosA ) && candidate.idIosA == productId ) ||
                    ( !String.IsNullOrEmpty( candidate.idAndroidA ) && candidate.idAndroidA == productId ) )
                {
                    return candidate;
                }
            }
            return null;
        }

        /// <summary>
        /// Grants the matched product's own loot and warns for the record.
        /// </summary>
        private static void GrantCompensation( GardenLogicContext gContext, IapProduct product, String productId )
        {
            SkyDebug.LogWarning( "[DecorSeriesOfferGardenAISubControllerExt.HandleIAPPurchase] no owner for " + productId + "; granting the product's own loot as compensation" );
            // Without loots, the warning is the only effect.
            if( product.loots == null )
                return;
            GardenGame game = gContext.Game;
            for( Int32 i = 0; i < product.loots.Length; i++ )
            {
                LootChest loot = product.loots[ i ];
                if( loot == null )
                    continue;
                game.GrantLoot( loot, AnalyticsSource.SkyStoreIapPreset, "compensation" );
            }
        }

        /// <summary>
        /// The step a product belongs to, or -1 when it is not one of this offer's
        /// step products.
        /// </summary>
        private static Int32 GetStepIndexOfProduct( String productId )
        {
            if( String.IsNullOrEmpty( productId ) )
                return -1;
            for( Int32 step = 0; step < DecorSeriesBalance.StepCount; step++ )
            {
                LootChest cost = GetStepCost( step );
                // Only GiftBox costs are matched, on either prop1 or prop2.
                if( cost == null || cost.specType != SpecType.GiftBox )
                    continue;
                if( cost.prop1 == productId || cost.prop2 == productId )
                    return step;
            }
            return -1;
        }

        /// <summary>
        /// Grants a step's rewards one by one and reports the granted ones. advance = true
        /// records the step as bought; guarded = true logs a failing grant instead of throwing.
        /// </summary>
        private static void GrantStep( GardenLogicContext gContext, Int32 step, Boolean advance, Boolean guarded )
        {
            GardenGame game = gContext.Game;
            DecorSeriesOfferData data = game.storeManager.decorSeriesOfferData;
            // Null when there is no current series. Then nothing is granted, but advance still
            // records the step.
            List<LootChest> rewards = GetStepRewards( game, step );
            // Advances before granting. A reward that fails later does not undo this.
            if( advance )
                data.boughtStepIndex = step;
            // only successful grants enter the list
            List<LootResult> lootResults = new List<LootResult>();
            for( Int32 i = 0; rewards != null && i < rewards.Count; i++ )
            {
                try
                {
                    LootChest reward = rewards[ i ];
                    // a lootbox is opened once per dropped box; each box is reported with its contents
                    if( reward.specType == SpecType.LootBox )
                    {
                        LootboxGardenAISubController lootboxController = gContext.Ai.GetAISubController<LootboxGardenAISubController>();
                        for( Int32 k = 0; k < reward.dropCount; k++ )
                        {
                            LootChest[] rolled = lootboxController.OpenLootboxOnly( reward.dropType );
                            LootChest presented = new LootChest( reward );
                            presented.dropCount = IdleNum.one;
                            lootResults.Add( new LootResult( presented, rolled ) );
                        }
                        // The box chest itself never goes through GrantLoot.
                        continue;
                    }
                    game.GrantLoot( reward, AnalyticsSource.SkyStoreIapPreset, step.ToString() );
                    lootResults.Add( new LootResult( reward, null ) );
                }
                catch( Exception e )
                {
                    // Unguarded, the rethrow leaves the remaining rewards ungranted and the events
                    // unfired.
                    if( !guarded )
                        throw;
                    SkyDebug.LogError( "[DecorSeriesOfferGardenAISubControllerExt.GrantStep] step " + step + " " + rewards[ i ].specType + "/" + rewards[ i ].dropType + ": " + e );
                }
            }
            try
            {
                // Listeners see only the rewards that were granted.
                game.ModelEventDecorSeriesPurchased?.Invoke( EventDataPool.instance.GetModelEventDecorSeriesPurchasedData( lootResults ) );
                FireChanged( game );   // the card content shows the bought state
            }
            catch( Exception e )
            {
                if( !guarded )
                    throw;
                SkyDebug.LogError( "[DecorSeriesOfferGardenAISubControllerExt.GrantStep] events for step " + step + ": " + e );
            }
        }



    }
}
