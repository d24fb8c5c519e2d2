/*
 * Decides when Firebase Analytics may start and starts it. IsReadyToInit requires player data, an
 * accepted terms timestamp, the config flag, and on iOS a completed tracking-permission prompt.
 * OnInit sets the Firebase user id and then either re-enables collection or, on a first start,
 * begins the dependency check. CheckAndFixDependenciesCallback handles a status string:
 * "Available" enables collection and sets the shared isFirebaseAnalyticsInit flag, and any other
 * status is logged as an error.
 */
using Miraren.TravellersCafe.Model;
using Miraren.Consent;
using UnityEngine;

namespace Miraren.Analytics
{
    public static class SkyFirebaseAnalyticsSubManagerExt
    {
        /// <summary>
        /// The checks run in order, and the first failure returns false: missing player data, no
        /// tosAcceptAt value, analytics disabled in ClientConfig, then the iOS prompt check.
        /// </summary>
        public static bool IsReadyToInit(SkyFirebaseAnalyticsSubManager subManager, MetaManager metaManager, dbPlayerData dbPlayerData)
        {
            if (dbPlayerData == null || dbPlayerData.playerDataManager == null)
            {
                return false;
            }
            if (!dbPlayerData.playerDataManager.tosAcceptAt.HasValue)
            {
                return false;
            }
            if (!ClientConfig.config.IsFireBaseAnalyticsEnabled())
            {
                return false;
            }
			//Per Google TOS for using firebase on iOS, they require users to opt-in first before firing any analytics logs.
			if (Application.platform == RuntimePlatform.IPhonePlayer && !SkyConsentManager.IsATTAsked())
			{
				return false;
			}
            SkyDebug.Log("[SkyFirebaseAnalyticsSubMAnagerExt].IsReadyToInit returning true");
            return true;
        }

        /// <summary>
        /// The user id is set whenever player data is present, even when the config flag below then
        /// stops initialization.
        /// </summary>
        public static void OnInit(SkyFirebaseAnalyticsSubManager subManager, MetaManager metaManager, dbPlayerData dbPlayerData)
        {
            if (dbPlayerData != null)
            {
                SkyDebug.Log($"[SkyFirebaseAnalyticsSubManager].OnInit Setting Firebase UserId: {dbPlayerData.uid}");
                SkyFirebaseAnalyticsSubManager.FirebaseSetUserId(dbPlayerData.uid);
            }

            if (!ClientConfig.config.IsFireBaseAnalyticsEnabled())
            {
                return;
            }

            // The flag is set only in CheckAndFixDependenciesCallback, so a second OnInit before
            // that callback succeeds starts the dependency check again.
            if (SkyFirebaseAnalyticsSubManager.isFirebaseAnalyticsInit)
            {
                SkyDebug.Log($"[SkyFirebaseAnalyticsSubManager].OnStart Firebase is previously initialized, Enabling Collection Only");
                SkyFirebaseAnalyticsSubManager.FirebaseSetAnalyticsCollectionEnabled(true);
                return;
            }
            
            SkyDebug.Log($"[SkyFirebaseAnalyticsSubManager].OnInit Starting Firebase");
            SkyFirebaseAnalyticsSubManager.FirebaseCheckAndFixDependencies();
        }

        public static void CheckAndFixDependenciesCallback(string msg)
        {
            SkyDebug.Log($"[SkyFirebaseAnalyticsSubManager].OnFirebaseCheckComplete Status: {msg}");
            // The comparison is exact and case-sensitive; any other status leaves
            // isFirebaseAnalyticsInit false, so a later OnInit retries the full start.
            if (msg == "Available")
            {
                var fbApp = SkyFirebaseAnalyticsSubManager.FirebaseGetInstance();
                
                //Set analytics collection enabled
                SkyDebug.Log($"[SkyFirebaseAnalyticsSubManager].OnStart Enabled Analytics");
                SkyFirebaseAnalyticsSubManager.FirebaseSetAnalyticsCollectionEnabled(true);
                //done initializing analytics
                SkyFirebaseAnalyticsSubManager.isFirebaseAnalyticsInit = true;

                SkyDebug.Log($"[SkyFirebaseAnalyticsSubManager].OnStart Initializing Remote Configs");
            }
            else
            {
                SkyDebug.LogError(System.String.Format("Could not resolve all Firebase dependencies: {0}", msg));
            }
        }
    }
}
