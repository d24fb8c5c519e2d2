/*
 * Delays asset bundle unloads and recovers bundles that fail to load, all through static state.
 * OnUnloadRequested starts a 30-frame countdown for a cached bundle and OnLoadRequested cancels
 * it. OnUpdate first runs Resources.UnloadUnusedAssets once its seconds timer expires, then ticks
 * the countdowns and unloads bundles that reach zero. OnLoadAssetBundleError retries a failing
 * bundle up to three times: it deletes the local file, resets the download state and moves the
 * completed entry to the front of the background queue.
 */
using System;
using System.Collections.Generic;
using Miraren.Networking.Downloader;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AssetBundle {
    public static class SkyAssetBundleExtension {
        /// <summary>
        /// Retry counts per bundle name; nothing here ever clears them, so the cap of three holds
        /// for the rest of the run.
        /// </summary>
        static Dictionary<string, int> downloadAttempts = new Dictionary<string, int>();

        // temp list for unloading
        static List<string> unloadThisFrame = new List<string>();
        /// <summary>
        /// Holds a snapshot of the countdown keys, so the loop can change the dictionary while it
        /// walks them.
        /// </summary>
        static List<string> unloadKeys = new List<string>();

        // Map of file to # of frames left until its unloaded
        static Dictionary<string, short> assetBundleUnloadFrames = new Dictionary<string, short>();

        public static void OnUpdate(SkyAssetBundle instance)
        {
            OnUpdateCheckResourceUnload(instance);
            OnUpdateCheckBundleUnload(instance);
        }

        private static void OnUpdateCheckResourceUnload(SkyAssetBundle instance)
        {
            // Unload unused textures
            // Need to wait a little bit so ToBeDestroyed has enough time to clear materials
            if (SkyAssetBundle.isResourceUnloadRequested)
            {
                // The timer counts down only while a request is pending; OnLoadRequested can raise
                // it, which pushes the unload later while bundles are still loading.
                SkyAssetBundle.secTillNextUnload -= Time.deltaTime;
                if (SkyAssetBundle.secTillNextUnload <= 0)
                {
                    SkyDebug.Log("[SkyAssetBundle].OnUpdateResourceUnload UnloadingUnUsedAssets");
                    SkyAssetBundle.isResourceUnloadRequested = false;

                    // This is the bare minimum to get the memory to unload
                    Resources.UnloadUnusedAssets();
                }
            }
        }

        private static void OnUpdateCheckBundleUnload(SkyAssetBundle instance)
        {
            if (assetBundleUnloadFrames.Count > 0)
            {
                unloadThisFrame.Clear();
                unloadKeys.Clear();
                unloadKeys.AddRange(assetBundleUnloadFrames.Keys);
                // Each call lowers every countdown by one; keys at zero or below are unloaded
                // after the loop. For example, a bundle queued with 30 is unloaded on the 30th
                // OnUpdate, unless a load request removes it first.
                for (int i = 0; i < unloadKeys.Count; i++)
                {
                    string keyVal = unloadKeys[i];
                    if (assetBundleUnloadFrames.ContainsKey(keyVal))
                    {
                        assetBundleUnloadFrames[keyVal]--;
                        if (assetBundleUnloadFrames[keyVal] <= 0)
                        {
                            unloadThisFrame.Add(keyVal);
                        }
                    }
                }
                unloadKeys.Clear();
                
                if (unloadThisFrame.Count > 0)
                {
                    foreach (string fileToRemove in unloadThisFrame)
                    {
                        assetBundleUnloadFrames.Remove(fileToRemove);
                        if (instance.m_bundleCache.ContainsKey(fileToRemove))
                        {
                            try
                            {
                                if (instance.m_bundleCache[fileToRemove] != null)
                                {
                                    // Unload(true) also destroys objects already loaded from the
                                    // bundle. The cache entry is removed even if this throws, so a
                                    // later load starts over.
                                    instance.m_bundleCache[fileToRemove].assetBundle.Unload(true);
                                }
                            }
                            catch (Exception e)
                            {
                                SkyDebug.LogWarning($"[SkyAssetBundle] Unloading bundle [{fileToRemove}] failed");
                                CommonUtil.TraceLogError( "UnloadUnusedBundles", e);
                            }
                            instance.m_bundleCache.Remove(fileToRemove);

                            SkyDebug.Log("[SkyAssetBundle].Update Unloaded " + fileToRemove);
                        }
                    }
                    unloadThisFrame.Clear();
                }
            }
        }

        
        /// <summary>
        /// A load arriving within the countdown keeps the cached copy. The resource timer is raised
        /// to at least 0.125: for example, 0.05 becomes 0.125, while 2 stays 2.
        /// </summary>
        public static void OnLoadRequested(SkyAssetBundle instance, string variantBundleName)
        {
            if (assetBundleUnloadFrames.ContainsKey(variantBundleName))
            {
                assetBundleUnloadFrames.Remove(variantBundleName);
            }
            SkyAssetBundle.secTillNextUnload = Mathf.Max(0.125f, SkyAssetBundle.secTillNextUnload);
        }

       
        public static void OnUnloadRequested(SkyAssetBundle instance, string variantBundleName)
        {
            if (instance.m_bundleCache == null || !instance.m_bundleCache.ContainsKey(variantBundleName))
            {
                Debug.LogError("Asset Bundle not loaded: " + variantBundleName);
                return; //Bundle not loaded in
            }

            if (instance.m_bundleCache[variantBundleName] == null)
            {
                return;
            }

            // A repeated request restarts the countdown at 30 rather than adding to it.
            short framesUntilUnloaded = 30;//default magic number; As this is unloaded, remaining asset bundle request will load it again.
            // Queue it up to be unloaded in a few frames
            if (assetBundleUnloadFrames.ContainsKey(variantBundleName))
            {
                assetBundleUnloadFrames[variantBundleName] = framesUntilUnloaded;
            }
            else
            {
                assetBundleUnloadFrames.Add(variantBundleName, framesUntilUnloaded);
            }
        }


        /// <summary>
        /// File checks are triggered on every call, even past the cap. For example, the first three
        /// errors raise the count 0 to 1, 1 to 2 and 2 to 3; the fourth error sees 3 and returns.
        /// </summary>
        public static void OnLoadAssetBundleError(SkyAssetBundle instance, string variantBundleName, bool isIgnoreError)
        {
            var downloadManager = MetaManager.instance.GetSubManager<SkyAssetBundleDownloadSubManager>();

            // Bounced loading back to false during last proc.
            // We can assume it is bad and it needs to re-downloaded.
            downloadManager.TriggerFileChecksOnLoad(variantBundleName);

            SkyDebug.Log($"[SkyAssetBundleExtension].OnLoadAssetBundleError {variantBundleName} will re-download");

            // Keep track of # of attempts
            if (!downloadAttempts.ContainsKey(variantBundleName))
            {
                downloadAttempts.Add(variantBundleName, 0);
            }

            if (downloadAttempts[variantBundleName] >= 3)
            {
                SkyDebug.Log($"[SkyAssetBundleExtension].OnLoadAssetBundleError {variantBundleName} Too many download attempts, will not retry");
                Debug.LogError("[SkyAssetBundleExtension].OnLoadAssetBundleError Too Many Failed Attempts");
                return;
            }
            else
            {
                downloadAttempts[variantBundleName] += 1;
            }

            // If downloaded locally, then delete it.
            // Otherwise, let it be retried normally by the downloader. 
            var state = downloadManager.GetAssetBundleDownloadState(variantBundleName);
            if (state != SkyFileDownloadStatus.NOT_DOWNLOADED)
            {
                // delete existing asset asap
                string persistFilePath = SkyAssetBundle.BundleRootPath + variantBundleName;
                bool isExistBundle = FileUtil.FileExists(persistFilePath);
                try
                {
                    // File.Delete does not throw for a missing file; other IO failures are logged,
                    // and the state reset below still runs.
                    System.IO.File.Delete(persistFilePath);
                }
                catch (Exception e)
                {
                    SkyDebug.Log("[SkyAssetBundleExtension].OnLoadAssetBundleError Error Deleting File: " + persistFilePath + " with error: " + e.Message);
                    SkyDebug.LogError("[SkyAssetBundleExtension].OnLoadAssetBundleError Error Deleting File");
                }

                // "ResetDownloadFile" and move it to first pos in backgrdQueue for immediate re-downlod
                downloadManager.ResetAssetBundleDownloadState(variantBundleName);
                int completedIndex = -1;
                for (int i = 0; i < downloadManager.completedDownloads.Count; i++)
                {
                    if (downloadManager.completedDownloads[i].bundle == variantBundleName)
                    {
                        completedIndex = i;
                        break;
                    }
                }

                // At the head of backgroundDownloadQueue the entry becomes the next background
                // candidate in OnUpdateFileCheck, behind any required downloads and still subject
                // to the starsReq test. A bundle not found in completedDownloads is not queued
                // here.
                if (completedIndex >= 0)
                {
                    DownloadQueueEntry dq = downloadManager.completedDownloads[completedIndex];
                    downloadManager.completedDownloads.RemoveAt(completedIndex);
                    downloadManager.backgroundDownloadQueue.Insert(0, dq);
                }
            }
        }
    }
}
