/*
 * Sets up the Tenjin SDK and sends game events, ad revenue and purchases to it for
 * SkyMMPProviderTenjin. ConnectTenjin applies consent, the A/B subversion and IronSource
 * impression forwarding before it connects. Every other method first returns early when the
 * provider is disabled, and otherwise fetches the shared instance through GetTenjinInstance.
 */
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;
using System;
using Miraren.Consent;
using Miraren.TravellersCafe.Template;

using Debug = SkyDebug;

namespace Miraren.Analytics
{
    public static class SkyMMPProviderTenjinExt
    {
        public static void ConnectTenjin(SkyMMPProviderTenjin mmp)
        {
            Debug.Log($"[SkyMMPProviderTenjinExt].ConnectTenjin Start");

            if (!mmp.IsEnabled())
            {
                return;
            }

            BaseTenjin tenjin = SkyMMPProviderTenjin.GetTenjinInstance();
            if (tenjin == null)
            {
                // A missing instance throws here instead of returning, so the caller sees the
                // failure.
                throw new UnityException("[SkyMMPProviderTenjinExt].ConnectTenjin tenjin is null!");
            }

            // Consent is set before Connect: players flagged as minors are opted out, and everyone
            // else is opted in.
            if (SkyConsentManager.IsPlayerAgeMinor()) 
            {
                tenjin.OptOut();
            } 
            else 
            {
                tenjin.OptIn();
            }

            int subVersion = (int)ConfigUtil.GetABVersion(); // ab version can be -1
            // Only positive versions are appended, so -1 and 0 leave the subversion unset.
            if (subVersion > 0)
            {
                tenjin.AppendAppSubversion(subVersion);
            }

            tenjin.SubscribeIronSourceImpressions();

            tenjin.Connect();

            Debug.Log($"[SkyMMPProviderTenjinExt].ConnectTenjin");
        }

        // --------------------------------------------------
        //   Section: Events
        // --------------------------------------------------

        public static void LogStars(SkyMMPProviderTenjin mmp, long oldStarLvl, long newStarLvl)
        {
            if (!mmp.IsEnabled())
            {
                return;
            }

            // Each fixed milestone fires once when the change crosses it; a jump from 20 to 120
            // sends the 30, 50, 60 and 100 events.
            if (oldStarLvl < 30 && newStarLvl >= 30)
            {
                SkyMMPProviderTenjin.GetTenjinInstance().SendEvent("STARS_0030");
                mmp.LogMsg("[SkyMMPProviderTenjinExt].LogStars Log30Stars");
            }

            if (oldStarLvl < 50 && newStarLvl >= 50)
            {
                SkyMMPProviderTenjin.GetTenjinInstance().SendEvent("STARS_0050");
                mmp.LogMsg("[SkyMMPProviderTenjinExt].LogStars Log50Stars");
            }

            if (oldStarLvl < 60 && newStarLvl >= 60)
            {
                SkyMMPProviderTenjin.GetTenjinInstance().SendEvent("STARS_0060");
                mmp.LogMsg("[SkyMMPProviderTenjinExt].LogStars Log60Stars");
            }

            if (oldStarLvl < 100 && newStarLvl >= 100)
            {
                SkyMMPProviderTenjin.GetTenjinInstance().SendEvent("STARS_0100");
                mmp.LogMsg("[SkyMMPProviderTenjinExt].LogStars Log100Stars");
            }

            if (oldStarLvl < 200 && newStarLvl >= 200)
            {
                SkyMMPProviderTenjin.GetTenjinInstance().SendEvent("STARS_0200");
                mmp.LogMsg("[SkyMMPProviderTenjinExt].LogStars Log200Stars");
            }


        
            if (oldStarLvl < 500 && newStarLvl >= 500)
            {
                SkyMMPProviderTenjin.GetTenjinInstance().SendEvent("STARS_0500");
                mmp.LogMsg("[SkyMMPProviderTenjinExt].LogStars Log500Stars");
            }

            if (oldStarLvl < 1000 && newStarLvl >= 1000)
            {
                SkyMMPProviderTenjin.GetTenjinInstance().SendEvent("STARS_1000");
                mmp.LogMsg("[SkyMMPProviderTenjinExt].LogStars Log1000Stars");
            }

            // Integer division turns levels into counts of five-star steps, and the loop sends one
            // STARS_UPGRADE per step crossed. Example: 47 to 61 gives 9 and 12, so it sends
            // 50_stars, 55_stars and 60_stars. If the level does not rise past a multiple of five,
            // nothing is sent.
            long oldStars5 = oldStarLvl / 5;
            long newStars5 = newStarLvl / 5;
            // Only the upgrade loop is guarded; an exception from the fixed milestone sends above
            // propagates to the caller.
            try
            {
                for (long star5 = oldStars5 + 1; star5 <= newStars5; star5++)
                {
                    SkyMMPProviderTenjin.GetTenjinInstance()
                        .SendEvent("STARS_UPGRADE", $"{star5 * 5}_stars");
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("[SkyMMPProviderAdjust].LogStars50 Error: " + ex.ToString());
            }
        }

        public static void LogTutorialComplete(SkyMMPProviderTenjin mmp, string tutorialId)
        {
            if (!mmp.IsEnabled())
            {
                return;
            }

            // Only the last basic tutorial counts as the initial tutorial being complete.
            if (tutorialId != CoreGameSettings.GetSettings().lastBasicTutorialId)
            {
                return;
            }

            SkyMMPProviderTenjin.GetTenjinInstance().SendEvent("InitialTutorialComplete");
            mmp.LogMsg("[SkyMMPProviderTenjinExt].LogTutorialComplete");
        }


        public static void LogAdImpression(SkyMMPProviderTenjin mmp, SkyAnalyticsAdImpression impression)
        {
            if (!mmp.IsEnabled())
            {
                return;
            }

            // Revenue is scaled by 10000 and floored to an integer string, so 0.00234 becomes
            // "23".
            SkyMMPProviderTenjin.GetTenjinInstance().SendEvent("rv_finish_x10000", Mathf.FloorToInt((float)impression.revenue * 10000f).ToString());
            mmp.LogMsg("[SkyMMPProviderTenjinExt].LogAdImpression");
        }
        // --------------------------------------------------
        //   Section: Purchase
        // --------------------------------------------------
        public static void LogPurchase(SkyMMPProviderTenjin mmp, string productId, decimal price, string currencyCode, string transactionId, string receipt)
        {
            if (!mmp.IsEnabled() || !mmp.IsLogPurchase())
            {
                return;
            }

            BaseTenjin tenjin = SkyMMPProviderTenjin.GetTenjinInstance();

            // The receipt must be JSON with a string Payload; a missing key throws from the
            // dictionary indexer.
            var payload = Json.Deserialize(receipt) as Dictionary<string, object>;
            string receiptString = payload["Payload"] as string;

            // On iPhone the Payload is passed as the receipt along with the transaction id. On
            // other platforms it is parsed again as JSON, and its json and signature fields are
            // passed instead, with no transaction id.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // The quantity is always 1, and the decimal price is converted to double.
                tenjin.Transaction(productId, currencyCode, 1, (double)price, transactionId, receiptString, null);
            }
            else
            {
                var gpdPayload = Json.Deserialize(receiptString) as Dictionary<string, object>;

                Debug.Log($"[SkyMMPProviderTenjinExt].LogPurchase. gpdDetails: {gpdPayload}");
                Debug.Log($"[SkyMMPProviderTenjinExt].LogPurchase. json: {gpdPayload["json"]?.ToString()}");
                Debug.Log($"[SkyMMPProviderTenjinExt].LogPurchase. signature: {gpdPayload["signature"]?.ToString()}");

                tenjin.Transaction(productId, currencyCode, 1, (double)price, null, gpdPayload["json"] as string, gpdPayload["signature"] as string);
            }

            mmp.LogMsg($"[SkyMMPProviderTenjinExt].LogPurchase");
        }

        public static void LogFirstPurchase(SkyMMPProviderTenjin mmp)
        {
            // First purchases are gated by the same purchase-logging switch as LogPurchase.
            if (!mmp.IsEnabled() || !mmp.IsLogPurchase())
            {
                return;
            }

            SkyMMPProviderTenjin.GetTenjinInstance().SendEvent("FirstPurchase");
            mmp.LogMsg($"[SkyMMPProviderTenjinExt].LogFirstPurchase");
        }
    }
}
