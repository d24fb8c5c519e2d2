/*
 * Forwards game analytics to the Adjust SDK. MMPInit configures and starts the SDK once. After
 * that, each public Log method checks that the provider is enabled, filters or reshapes its
 * inputs, and passes events through TrackEvent, TrackCustomEvent or TrackRevenueEvent into
 * TrackEventCore, which looks up a token for each event enum and attaches callback parameters. Ad
 * impressions and purchases also send revenue data, and a revenue change expands into one event
 * per threshold crossed. Shared state is the static SkyAdjustMMPProvider.isInitialized flag, which
 * MMPInit sets and the consent and deep link handlers require, plus the last ad guid, used to drop
 * repeated impressions.
 */
using System;
using System.Collections.Generic;
using AdjustSdk;
using Miraren.AdorableGarden.Loot;
using Miraren.Numeric;
using Miraren.Account;
using Miraren.Util.Config;
using Miraren.Consent;

namespace Miraren.Analytics
{
    public static class SkyAdjustMMPProviderExt
    {
        public const double   IAP_PLATFORM_FEES     = 0.70d; // net earned after the store takes 30%

        // Facebook App ID provided for Adjust SDK (fb integration)
        private const  string FACEBOOK_APP_ID       = "YOUR_FACEBOOK_APP_ID";

        // Last-sent ad guid, used to suppress duplicate LogImpression calls
        private static string lastKnownAdGuid;

        // ==============================================
        // Life Cycle Methods
        // ==============================================
        public static void MMPInit(SkyAdjustMMPProvider mmp)
        {
            if (!mmp.IsEnabled()) return;
            // Later calls return here once the SDK has started, so the config, global parameter
            // and consent steps run only once. A call that stops at the token check leaves the
            // flag unset, so it can be tried again.
            if (SkyAdjustMMPProvider.isInitialized) return;

            string appToken = mmp.GetMMPAppId();
            // As the warning says, an empty token or the "000000" value means not configured. The
            // SDK is not started and isInitialized stays false, so the consent and deep link
            // handlers keep returning early.
            if (string.IsNullOrEmpty(appToken) || appToken == "000000")
            {
                SkyDebug.LogWarning("[SkyAdjustMMPProviderExt].MMPInit skipped: app token not configured");
                return;
            }

            bool isTest = mmp.IsTestMode();
            // Test mode selects the sandbox environment; otherwise events go to production.
            AdjustEnvironment environment = isTest ? AdjustEnvironment.Sandbox : AdjustEnvironment.Production;

            var config = new AdjustConfig(appToken, environment, !isTest);
            SkyAdjustMMPProvider.ApplyLogLevel(config, mmp.IsVerbose(), isTest);

            // Set Facebook app id for Adjust SDK
            config.FbAppId = FACEBOOK_APP_ID;

            // The player record may not exist yet. The null-conditional chain below lets
            // initialization continue without it.
            PlayerDataSubManager playerDataSubmanager = MetaManager.instance.GetSubManager<PlayerDataSubManager>();
            // The external device id is the player id and the AB-test mode joined by an
            // underscore: pid "p42" and mode "B" give "p42_B". With no player loaded, the null pid
            // becomes empty text, giving "_B".
            string currentABTestModeString = ConfigUtilExt.GetCurABTestModeString();
            // Push the AB-test cohort as a global callback parameter on every event logged via Adjust.
            string externalDbPlayerId = playerDataSubmanager?.GetDbPlayer()?.pid + "_" + currentABTestModeString;
            // using the actual device idfv or related device id is better for analytics
            // but currently for exports we need to ensure we can match PIDs
            config.ExternalDeviceId = externalDbPlayerId;
            // The parameter is registered before InitSdk is called, so it is in place when the SDK
            // starts.
            Adjust.AddGlobalCallbackParameter("ABTestMode", currentABTestModeString);

            Adjust.InitSdk(config);

            // The flag must be set before the consent step, because OnCCPAOptOutChanged returns
            // early while it is false. Moving this line below that call would leave the SDK's
            // enabled state unapplied at startup.
            SkyAdjustMMPProvider.isInitialized = true;

            // Respect CCPA opt-out preference persisted by user in setup/options
            bool   isCCPAOptOut = false;
            // Every link from the sub manager down to the settings manager is checked. If any link
            // is null, the player counts as not opted out, though a minor still has the SDK
            // disabled in OnCCPAOptOutChanged.
            if (playerDataSubmanager != null &&
                playerDataSubmanager.GetDbPlayer() != null &&
                playerDataSubmanager.GetDbPlayer().playerData != null &&
                playerDataSubmanager.GetDbPlayer().playerData.metaSave != null &&
                playerDataSubmanager.GetDbPlayer().playerData.metaSave.settingsManager != null)
            {
                isCCPAOptOut = playerDataSubmanager.GetDbPlayer().playerData.metaSave.settingsManager.isCCPAOptOut;
            }
            OnCCPAOptOutChanged(mmp, isCCPAOptOut);

            // This is tracked after consent is applied, so the OnLoaded event follows the Enable
            // or Disable decision just made.
            TrackEvent(SkyAdjustEvent.OnLoaded);

            SkyDebug.Log("[SkyAdjustMMPProviderExt].MMPInit Initialized");
        }

        // ==============================================
        // Consent / Data Rights
        // ==============================================
        public static void OnCCPAOptOutChanged(SkyAdjustMMPProvider mmp, bool isOptOut)
        {
            // Calls made before MMPInit finishes are ignored. MMPInit applies the saved opt-out
            // itself once the SDK has started.
            if (!SkyAdjustMMPProvider.isInitialized) return;

            // The SDK is disabled if the player is a minor or has opted out, and re-enabled only
            // when both are false. Clearing the opt-out for a minor therefore keeps Adjust
            // disabled.
            bool disableAdjust = SkyConsentManager.IsPlayerAgeMinor();
            disableAdjust |= isOptOut;

            if (disableAdjust)
                Adjust.Disable();
            else
                Adjust.Enable();

            SkyDebug.Log($"[SkyAdjustMMPProviderExt].OnCCPAOptOutChanged isOptOut: {isOptOut}, sharingEnabled: {!disableAdjust}, sdkEnabled: {!disableAdjust}");
        }

        // ==============================================
        // Deep Link
        // ==============================================
        public static void OnDeepLink(SkyAdjustMMPProvider mmp, string url)
        {
            if (!SkyAdjustMMPProvider.isInitialized) return;
            // Null or empty urls are dropped without reaching the SDK.
            if (string.IsNullOrEmpty(url)) return;

            var deeplink = new AdjustDeeplink(url);
            Adjust.ProcessDeeplink(deeplink);

            SkyDebug.Log($"[SkyAdjustMMPProviderExt].OnDeepLink processed: {url}");
        }

        // ==============================================
        // Core Event Tracking
        // ==============================================
        private static void TrackEventCore(SkyAdjustEvent evt, string? eventName,
            Action<AdjustEvent>? decorate, KeyValuePair<string, object>[]? p)
        {
            // Each event enum maps to a token. As the warning says, "000000" marks an event whose
            // token is not set yet; such events are dropped without an error, so callers need no
            // check of their own.
            string token = SkyAdjustEventTokens.GetToken(evt);
            if (token == "000000")
            {
                SkyDebug.LogWarning($"[SkyAdjustMMPProviderExt].TrackEventCore skipped, token TBD: {evt}");
                return;
            }

            var e = new AdjustEvent(token);
            // event_name is always the first callback parameter: the custom name when one is
            // given, else the enum name, so SkyAdjustEvent.QuestCompleted becomes
            // "QuestCompleted". The caller's parameters follow in array order, each value
            // converted with ToString, and a null value is passed on as null.
            e.AddCallbackParameter("event_name", eventName ?? evt.ToString());
            if (p != null)
            {
                foreach (var kv in p)
                    e.AddCallbackParameter(kv.Key, kv.Value?.ToString());
            }

            // The decorator runs after all callback parameters are added and just before sending.
            // TrackRevenueEvent uses it to set revenue, product id and deduplication id, and
            // LogNetRevChanged uses it to add partner parameters.
            decorate?.Invoke(e);
            Adjust.TrackEvent(e);
        }

        private static void TrackEvent(SkyAdjustEvent evt, params KeyValuePair<string, object>[]? p)
        {
            TrackEventCore(evt, null, null, p);
        }

        /// <summary>
        /// Custom events share the single CustomEvent token and are told apart only by the
        /// event_name callback parameter.
        /// </summary>
        private static void TrackCustomEvent(string eventName, params KeyValuePair<string, object>[]? p)
        {
            TrackEventCore(SkyAdjustEvent.CustomEvent, eventName, null, p);
        }

        // Revenue-tracking variant: sets revenue, currency, product id and deduplication id on the event.
        // Adjust's built-in deduplication uses the DeduplicationId we set, so duplicate transactionIds
        // are dropped automatically — no need to pass a deduplicationId in p.
        private static void TrackRevenueEvent(SkyAdjustEvent evt, double amount, string currency,
            string? productId, string? transactionId, params KeyValuePair<string, object>[]? p)
        {
            // transactionId is also added as a callback parameter unless the caller already passed
            // that key. A new array is built, so the caller's array is left unchanged. With a null
            // or empty transactionId, the parameters are sent as given.
            if (!string.IsNullOrEmpty(transactionId) && !HasParamKey(p, "transactionId"))
            {
                var list = new System.Collections.Generic.List<KeyValuePair<string, object>>();
                if (p != null) list.AddRange(p);
                list.Add(new KeyValuePair<string, object>("transactionId", transactionId));
                p = list.ToArray();
            }
            TrackEventCore(evt, null, e =>
            {
                e.SetRevenue(amount, currency);
                e.ProductId = productId;
                // This is set even when transactionId is null or empty; in that case no
                // transactionId callback parameter was added above.
                e.DeduplicationId = transactionId;
            }, p);
        }

        /// <summary>
        /// A linear scan using ordinal string equality; a null array counts as having no keys.
        /// </summary>
        private static bool HasParamKey(KeyValuePair<string, object>[]? p, string key)
        {
            if (p == null) return false;
            foreach (var kv in p)
                if (kv.Key == key) return true;
            return false;
        }

        // Logs ad impression to Adjust
        public static void LogImpression(SkyAdjustMMPProvider mmp, SkyAnalyticsAdImpression impression)
        {
            if (!mmp.IsEnabled()) return;

            // Dedup guard: suppress repeated impressions for the same ad.
            if (impression.guid == lastKnownAdGuid)
            {
                SkyDebug.LogWarning($"[SkyAdjustMMPProviderExt].LogImpression skipped, duplicate: {impression.guid}");
                return;
            }
            // Only the most recent guid is remembered. A, B, A sends all three impressions, while
            // A, A sends one. The field starts as null, so an impression with a null guid is
            // dropped when no guid has been stored yet.
            lastKnownAdGuid = impression.guid;

            // Parse adViewContext (which is in the form {string}1_{string}2) into its elements
            string adViewContext = "";
            string optContext    = "";
            // Only the first two pieces of the split are kept: "menu_bonus_x" gives AdViewContext
            // "menu" and OptContext "bonus". A context with no underscore leaves OptContext empty,
            // and a null context leaves both empty.
            if (impression.adViewContext != null)
            {
                string[] parts = impression.adViewContext.Split('_');
                if (parts.Length > 0) adViewContext = parts[0];
                if (parts.Length > 1) optContext    = parts[1];
            }

            // Revenue is reported twice: once as ad revenue in USD, and again as the SDK_Revenue
            // parameter of an AdView_All event that carries the same two context values.
            AdjustAdRevenue adRevenue = new AdjustAdRevenue("applovin_max_sdk");
            adRevenue.SetRevenue(impression.revenue, "USD");
            adRevenue.AdRevenueNetwork      = impression.network;
            adRevenue.AdRevenuePlacement    = impression.placement;
            adRevenue.AdRevenueUnit         = impression.adType;
            adRevenue.AddCallbackParameter("AdViewContext", adViewContext);
            adRevenue.AddCallbackParameter("OptContext", optContext);
            Adjust.TrackAdRevenue(adRevenue);

            TrackEvent(SkyAdjustEvent.AdView_All,
                new KeyValuePair<string, object>("AdViewContext", adViewContext),
                new KeyValuePair<string, object>("SDK_Revenue",   impression.revenue),
                new KeyValuePair<string, object>("AdType",        impression.adType),
                new KeyValuePair<string, object>("OptContext",    optContext));
        }

        // Fires one event for every $1, $3 and $6 multiple of RV revenue crossed between the old and new value (at most 100 steps each).
        // Ad Revenue Manager
        public static void LogNetRevChanged(SkyAdjustMMPProvider mmp, SkyAnalyticsRevChangedData revChangedData)
        { 
            if (!mmp.IsEnabled()) return;

            // Each of the three passes walks threshold indices from the old RV value's index up
            // to, but not including, the new value's index. An index is MathUtil.FloorToLong of
            // the value divided by the step, and SDK_Revenue is the index times the step. If
            // FloorToLong rounds down, step 3 with old 2.5 and new 7.2 walks indices 0 and 1,
            // sending SDK_Revenue 0 and 3. The i < 100 bound stops at index 99. A falling or
            // unchanged value sends nothing.
            int adRevThres = 1;
            long curThresholdIndex = MathUtil.FloorToLong(revChangedData.newRvValue / adRevThres);
            for (long i = MathUtil.FloorToLong(revChangedData.oldRvValue / adRevThres); i < curThresholdIndex && i < 100L; i++)
            {
                TrackEventCore(SkyAdjustEvent.RevThresholdRv001, null, ev => { ev.AddPartnerParameter("cur_rev", "0.6"); ev.AddPartnerParameter("cur_currency", "USD"); }, new KeyValuePair<string, object>[] { new KeyValuePair<string, object>("SDK_Revenue", i * adRevThres) });
                SkyDebug.Log($"[SkyAdjustMMPProviderExt].LogNetRevChanged RevThresholdRv001 For: ${i * adRevThres}");
            }

            // The lambdas below capture adRevThres itself. They read it when TrackEventCore calls
            // the decorator synchronously, so each pass sees its own step.
            adRevThres = 3;
            curThresholdIndex = MathUtil.FloorToLong(revChangedData.newRvValue / adRevThres);
            for (long i = MathUtil.FloorToLong(revChangedData.oldRvValue / adRevThres); i < curThresholdIndex && i < 100L; i++)
            {
                TrackEventCore(SkyAdjustEvent.RevThresholdRv003, null, ev => { ev.AddPartnerParameter("cur_rev", String.Format("{0}", adRevThres)); ev.AddPartnerParameter("cur_currency", "USD"); }, new KeyValuePair<string, object>[] { new KeyValuePair<string, object>("SDK_Revenue", i * adRevThres) });
                SkyDebug.Log($"[SkyAdjustMMPProviderExt].LogNetRevChanged RevThresholdRv003 For: ${i * adRevThres}");
            }

            adRevThres = 6;
            curThresholdIndex = MathUtil.FloorToLong(revChangedData.newRvValue / adRevThres);
            for (long i = MathUtil.FloorToLong(revChangedData.oldRvValue / adRevThres); i < curThresholdIndex && i < 100L; i++)
            {
                TrackEventCore(SkyAdjustEvent.RevThresholdRv006, null, ev => { ev.AddPartnerParameter("cur_rev", String.Format("{0}", adRevThres)); ev.AddPartnerParameter("cur_currency", "USD"); }, new KeyValuePair<string, object>[] { new KeyValuePair<string, object>("SDK_Revenue", i * adRevThres) });
                SkyDebug.Log($"[SkyAdjustMMPProviderExt].LogNetRevChanged RevThresholdRv006 For: ${i * adRevThres}");
            }

            // Lifetime ad revenue ($1/$2/$3) — counts both RV and banner.
            double oldLifetimeAdRev = revChangedData.oldRvValue + revChangedData.oldBannerValue;
            // Lifetime thresholds use RV plus banner revenue. An old total of 0.5+0.3 = 0.8 and a
            // new one of 1.6+0.5 = 2.1 cross 1.0 and 2.0 but not 3.0, so two events are tracked,
            // if the account is still within its first day.
            double newLifetimeAdRev = revChangedData.newRvValue + revChangedData.newBannerValue;
            LogAdRevThresholdCrossed(SkyAdjustEvent.AdRevLifetime001, 1.0, oldLifetimeAdRev, newLifetimeAdRev);
            LogAdRevThresholdCrossed(SkyAdjustEvent.AdRevLifetime002, 2.0, oldLifetimeAdRev, newLifetimeAdRev);
            LogAdRevThresholdCrossed(SkyAdjustEvent.AdRevLifetime003, 3.0, oldLifetimeAdRev, newLifetimeAdRev);

            // After-day0 RV revenue ($1/$2/$3) — sum minus 24h baseline, so thresholds count only
            // post-first-24h monetization. RV-only, not banner.
            double oldAfterDay0Rv = revChangedData.oldRvValue - revChangedData.rvValue24Hrs;
            // The same baseline is subtracted from the old and new values. A 24-hour value of 1.5
            // with old RV 2.0 and new RV 3.6 gives 0.5 and 2.1, crossing 1.0 and 2.0. Before the
            // baseline is reached, both values can be negative, and nothing fires until they reach
            // 1.0.
            double newAfterDay0Rv = revChangedData.newRvValue - revChangedData.rvValue24Hrs;
            LogAfterDay0AdRevCrossed(SkyAdjustEvent.After24HrsAdRev001, 1.0, oldAfterDay0Rv, newAfterDay0Rv);
            LogAfterDay0AdRevCrossed(SkyAdjustEvent.After24HrsAdRev002, 2.0, oldAfterDay0Rv, newAfterDay0Rv);
            LogAfterDay0AdRevCrossed(SkyAdjustEvent.After24HrsAdRev003, 3.0, oldAfterDay0Rv, newAfterDay0Rv);
        }

        // Fires once when afterDay0RvRev crosses threshold (oldVal < threshold <= newVal) — no 24h gating.
        private static void LogAfterDay0AdRevCrossed(SkyAdjustEvent evt, double threshold, double oldAfterDay0, double newAfterDay0)
        {
            // The comparisons are negated, so a NaN on either side returns without firing. A
            // threshold fires only on a call whose old value is below it and whose new value is at
            // or above it, so a value that drops back below and rises again fires again.
            if (!(oldAfterDay0 < threshold) || !(threshold <= newAfterDay0)) return;

            TrackEvent(evt, new KeyValuePair<string, object>("SDK_Revenue", threshold));
            SkyDebug.Log($"[SkyAdjustMMPProviderExt.LogAfterDay0AdRevCrossed] {evt} fired, afterDay0RvRev: ${newAfterDay0}");
        }

        // Fires once when totalAdRev crosses threshold, gated on first 24h of play.
        // Skipped once the account is older than 24 hours.
        private static void LogAdRevThresholdCrossed(SkyAdjustEvent evt, double threshold, double oldAdRev, double newAdRev)
        {
            if (!(oldAdRev < threshold) || !(threshold <= newAdRev)) return;

            double accountAgeHours = SkyAnalyticsSubManagerExt.GetAccountAgeHours();
            // The account age must be above zero and at most FIRST_DAY_HOURS. If it is not, the
            // crossing is skipped, and a later call will not report it, because the old value is
            // then no longer below the threshold.
            if (!(0 < accountAgeHours && accountAgeHours <= SkyAnalyticsSubManagerExt.FIRST_DAY_HOURS))
            {
                SkyDebug.Log($"[SkyAdjustMMPProviderExt].LogAdRevThresholdCrossed {evt} skipped, accountAgeHours: {accountAgeHours}");
                return;
            }

            TrackEvent(evt, new KeyValuePair<string, object>("SDK_Revenue", threshold));
            SkyDebug.Log($"[SkyAdjustMMPProviderExt].LogAdRevThresholdCrossed {evt} fired, totalAdRev: ${newAdRev}");
        }

        // Ad Stat Reporter
        public static void LogAdStatThresholdReached(SkyAdjustMMPProvider mmp, int adCount, float aveECPM)
        {
            if (!mmp.IsEnabled()) return;

            // The float is widened to double before boxing, so its ToString text can show more
            // digits than the float's own text.
            TrackEvent(SkyAdjustEvent.AdECPMThreshold, new KeyValuePair<string, object>("AveECPM", (double)aveECPM), new KeyValuePair<string, object>("AdCount", adCount));

            SkyDebug.Log($"[SkyAdjustMMPProviderExt].LogAdStatThresholdReached AdECPMThreshold fired, aveECPM: ${aveECPM}");
        }

        // Fires once per tutorial completion; tutorials with the custom prefix are sent as custom events.
        public static void LogTutorialComplete(SkyAdjustMMPProvider mmp, string tutorialId)
        {
            if (!mmp.IsEnabled()) return;

            // tutorialId must be non-null, since StartsWith is called on it. Replace removes every
            // "Custom_", not just the prefix, so "Custom_A_Custom_B" is sent as custom event
            // "A_B", with no extra parameters.
            if (tutorialId.StartsWith("Custom_"))
            {
                TrackCustomEvent(tutorialId.Replace("Custom_", ""));
            }
            else
            {
                TrackEvent(SkyAdjustEvent.TutorialComplete, new KeyValuePair<string, object>("tutorialId", tutorialId));
            }
        }

        // Fires per tutorial step completion.
        public static void LogTutorialCompleteStep(SkyAdjustMMPProvider mmp, string tutorialId, int step, string stepName)
        {
            if (!mmp.IsEnabled()) return;
            // Any id containing "Soft" (case-sensitive) is skipped. A null id passes this check
            // and is sent with a null value.
            if (tutorialId?.Contains("Soft") == true) return;  // skips soft tutorials

            try
            {
                // The step parameter carries stepName. The handler logs an exception instead of
                // rethrowing it, so a tracking failure never reaches the caller.
                TrackEvent(SkyAdjustEvent.TutorialStepComplete,
                    new KeyValuePair<string, object>("tutorialId", tutorialId),
                    new KeyValuePair<string, object>("step", stepName));
            }
            catch (Exception ex)
            {
                SkyDebug.LogError("[SkyAdjustMMPProviderExt].LogTutorialCompleteStep Error: " + ex);
            }
        }

        // Fires once per quest-line completion
        public static void LogQuestCompleted(SkyAdjustMMPProvider mmp, int mainChapter, int subChapter, int questIndex, double questSec)
        {
            if (!mmp.IsEnabled()) return;

            TrackEvent(SkyAdjustEvent.QuestCompleted,
                new KeyValuePair<string, object>("mainChapter", mainChapter),
                new KeyValuePair<string, object>("subChapter", subChapter),
                new KeyValuePair<string, object>("questIndex", questIndex),
                new KeyValuePair<string, object>("completionSec", questSec));
        }

        // Fires once per house complete with housesAmountCompleted as a param
        public static void LogHouseCompleted(SkyAdjustMMPProvider mmp, string houseTemplateId, double houseCompletionSec, bool isReplay, int housesAmountCompleted)
        {
            if (!mmp.IsEnabled()) return;

            // isReplay is sent as its ToString text, "True" or "False".
            TrackEvent(SkyAdjustEvent.HouseCompleted,
                new KeyValuePair<string, object>("templateId", houseTemplateId),
                new KeyValuePair<string, object>("duration", houseCompletionSec),
                new KeyValuePair<string, object>("isReplay", isReplay.ToString()),
                new KeyValuePair<string, object>("housesCompleted", housesAmountCompleted));
        }

        // Should be fired once per house decor unlocked
        public static void LogHouseDecorUnlocked(SkyAdjustMMPProvider mmp, string houseDecorTemplateId, SpecType costSpec, double dropCount)
        {
            if (!mmp.IsEnabled()) return;
            if (costSpec != SpecType.HOUSE_COIN && costSpec != SpecType.CASH) return; // only track decor bought with these currencies
            TrackEvent(SkyAdjustEvent.HouseDecorUnlocked,
                new KeyValuePair<string, object>("hDecortemplateId", houseDecorTemplateId),
                new KeyValuePair<string, object>("costSpec", costSpec.ToString()),
                new KeyValuePair<string, object>("costAmt", dropCount));
        }

        public static void LogResourceChanged(SkyAdjustMMPProvider mmp, SpecType specType, IdleNum oldValue, IdleNum newValue, string? context)
        {
            if (!mmp.IsEnabled()) return;

            // Only track selected resource types
            if (specType != SpecType.CASH && specType != SpecType.GEM && specType != SpecType.GOODIE_POINT)
            {
                // Apart from CASH, GEM and GOODIE_POINT, only WATERING_LEVEL_CAP is tracked, and
                // only when it rises. A drop returns here, and no change returns at the zero-delta
                // check below.
                if (specType == SpecType.WATERING_LEVEL_CAP)
                {
                    // only track increases
                    if ((double)(newValue - oldValue) < 0) return;
                }
                else return;
            }

            IdleNum delta = newValue - oldValue;
            // Unchanged values send no event.
            if ((double)delta == 0) return;

            string? adViewContext = "";
            string? optContext    = "";
            // Unlike in LogImpression, two or more pieces put the first piece in context2 and the
            // second in context1. "shop_daily" sends context1 "daily" and context2 "shop", while
            // "shop" alone sends context1 "shop" and an empty context2. Extra pieces are dropped.
            if (!string.IsNullOrEmpty(context))
            {
                // context (which is in the form {string}1_{string}2) into its elements
                string[] parts = context.Split('_');
                if (parts.Length > 0) adViewContext = parts[0];
                if (parts.Length > 1)
                {
                    optContext   = parts[0];
                    adViewContext = parts[1];
                }
            } 

            // The sign of delta picks ResourceGained or ResourceSpent, and Amt is always the
            // magnitude: going from 120 to 80 sends ResourceSpent with Amt 40.
            if ((double)delta > 0)
            {
                TrackEvent(SkyAdjustEvent.ResourceGained,
                    new KeyValuePair<string, object>("SpecType", specType.ToString()),
                    new KeyValuePair<string, object>("Amt", Math.Abs((double)delta)),
                    new KeyValuePair<string, object>("context1", adViewContext),
                    new KeyValuePair<string, object>("context2", optContext));
            }
            else
            {
                TrackEvent(SkyAdjustEvent.ResourceSpent,
                    new KeyValuePair<string, object>("SpecType", specType.ToString()),
                    new KeyValuePair<string, object>("Amt", Math.Abs((double)delta)),
                    new KeyValuePair<string, object>("context1", adViewContext),
                    new KeyValuePair<string, object>("context2", optContext));
            }
        }

        // Prestige
        public static void LogGardenPrestige(SkyAdjustMMPProvider mmp, int oldChapter, int oldSubChapter, int newChapter, int newSubChapter)
        {
            if (!mmp.IsEnabled()) return;

            // Each call sends two events: PrestigeBig when the main chapter changed, else
            // PrestigeSmall, then PrestigeAny every time. All of them carry the new chapter and
            // sub chapter.
            if (oldChapter != newChapter)
            {
                TrackEvent(SkyAdjustEvent.PrestigeBig,
                    new KeyValuePair<string, object>("mainChapter", newChapter),
                    new KeyValuePair<string, object>("subChapter", newSubChapter));
            }
            else
            {
                TrackEvent(SkyAdjustEvent.PrestigeSmall,
                    new KeyValuePair<string, object>("mainChapter", newChapter),
                    new KeyValuePair<string, object>("subChapter", newSubChapter));
            }

            TrackEvent(SkyAdjustEvent.PrestigeAny,
                new KeyValuePair<string, object>("mainChapter", newChapter),
                new KeyValuePair<string, object>("subChapter", newSubChapter));
        }

        // Track House Yard Monetization
        public static void LogYardPurchasedDecor(SkyAdjustMMPProvider mmp)
        {
            if (!mmp.IsEnabled()) return;

            TrackEvent(SkyAdjustEvent.YardPurchasedDecor);
        }

        // ==============================================
        // Purchase Tracking
        // ==============================================
        public static void LogPurchase(SkyAdjustMMPProvider mmp, string currencyCode, decimal localizedPrice, string productId, string transactionId, string payload, double usdValue)
        {
            if (!mmp.IsEnabled()) return;
            // A price of zero or less, or a missing currency or product id, returns before any
            // event is sent.
            if (localizedPrice <= 0 || string.IsNullOrEmpty(currencyCode) || string.IsNullOrEmpty(productId))
                return;

            // The net price stays in the local currency: 4.99 times 0.70 gives 3.493. Only the
            // first event sends it as revenue; the others carry it as a parameter.
            double netPrice = (double)localizedPrice * IAP_PLATFORM_FEES;

            // NetRevPurchase is the only revenue event and the only one given transactionId for
            // deduplication. The events after it are plain events and are sent on every call.
            TrackRevenueEvent(SkyAdjustEvent.NetRevPurchase, netPrice, currencyCode, productId, transactionId,
                new KeyValuePair<string, object>("productId", productId),
                new KeyValuePair<string, object>("price", (double)localizedPrice),
                new KeyValuePair<string, object>("netPrice", netPrice));

            TrackEvent(SkyAdjustEvent.SdkPurchaseNoRev,
                new KeyValuePair<string, object>("productId", productId),
                new KeyValuePair<string, object>("price", (double)localizedPrice),
                new KeyValuePair<string, object>("netPrice", netPrice),
                new KeyValuePair<string, object>("currency", currencyCode));

            // Estimate the purchase size in units from its USD value (1 to 7 units)
            // and fire the estimate events once per unit.
            int quantity = 0;
            // usdValue picks the count by inclusive upper bounds: 2.99 gives 1, 9.99 gives 3,
            // 49.99 gives 6, and anything above 50 gives 7. Zero or negative values fall into the
            // first bucket. The count drives both loops below.
            if (usdValue <= 3)
            {
                quantity = 1;
            }
            else if (usdValue <= 8)
            {
                quantity = 2;
            }
            else if (usdValue <= 15)
            {
                quantity = 3;
            }
            else if (usdValue <= 23)
            {
                quantity = 4;
            }
            else if (usdValue <= 33)
            {
                quantity = 5;
            }
            else if (usdValue <= 50)
            {
                quantity = 6;
            }
            else
            {
                quantity = 7;
            }

            // record these into quantity
            for (int i = 0; i < quantity; i++)
            {
                // fake_id numbers the copies from 0, so a quantity of 3 sends ids 0, 1 and 2 for
                // each of the two event types, six events in all.
                TrackEvent(SkyAdjustEvent.SdkAeoPurchaseEst,
                    new KeyValuePair<string, object>("productId", productId),
                    new KeyValuePair<string, object>("price", (double)localizedPrice),
                    new KeyValuePair<string, object>("netPrice", netPrice),
                    new KeyValuePair<string, object>("currency", currencyCode),
                    new KeyValuePair<string, object>("fake_id", i));
            }

            for (int i = 0; i < quantity; i++)
            {
                TrackEvent(SkyAdjustEvent.SdkAeoPurchaseEst2x,
                    new KeyValuePair<string, object>("productId", productId),
                    new KeyValuePair<string, object>("price", (double)localizedPrice),
                    new KeyValuePair<string, object>("netPrice", netPrice),
                    new KeyValuePair<string, object>("currency", currencyCode),
                    new KeyValuePair<string, object>("fake_id", i));
            }
        }

        public static void LogFirstPurchase(SkyAdjustMMPProvider mmp, string currencyCode, decimal localizedPrice, string productId, string transactionId, string payload)
        {
            if (!mmp.IsEnabled()) return;

            // Unlike LogPurchase, this applies no price or id checks and sets no revenue; the net
            // price is only a parameter.
            double netPrice = (double)localizedPrice * IAP_PLATFORM_FEES;

            TrackEvent(SkyAdjustEvent.FirstPurchase,
                new KeyValuePair<string, object>("productId", productId),
                new KeyValuePair<string, object>("netPrice", netPrice),
                new KeyValuePair<string, object>("price", (double)localizedPrice),
                new KeyValuePair<string, object>("currencyCode", currencyCode));
        }

        // ==============================================
        // Custom Event
        // ==============================================
        public static void LogCustomEvent(SkyAdjustMMPProvider mmp, string customEventName, params KeyValuePair<string, object>[] customParams)
        {
            if (!mmp.IsEnabled()) return;

            // The name is passed through as given; the "Custom_" prefix handling in
            // LogTutorialComplete does not apply here.
            TrackCustomEvent(customEventName, customParams);
        }
    }
}
