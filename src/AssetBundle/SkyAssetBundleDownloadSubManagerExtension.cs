/*
 * Runs the asset bundle download queue one bundle at a time from a per-frame update. OnUpdate does
 * nothing while a forced app update is pending, records a finished required set, then calls
 * OnUpdateFileCheck. That method either polls the bundle in flight or takes the next entry: the
 * required queue first, then the background queue gated by stars. IsNeedDownload checks the
 * recorded file state, and the file's checksum when forced or in error, against the manifest.
 * Bundles that need nothing are marked complete, and the check recurses within a 0.1 second frame
 * budget.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using Miraren.BundleVersion;
using Miraren.Networking;
using Miraren.Networking.Downloader;
using Miraren.TravellersCafe.Model;
using Miraren.UI.MetaUI;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AssetBundle {
    public static class SkyAssetBundleDownloadSubManagerExtension {
        /// <summary>
        /// When false, Log drops every message; callers still build their interpolated strings
        /// before the call.
        /// </summary>
        public static bool isDebug = false; 

        private static void Log(string functionName, string msg)
        {
            if (!isDebug)
            {
                return;
            }
            SkyDebug.Log($"[SkyAssetBundleDownloadSubManagerExtension].{functionName}: {msg}");;
        }

        public static void OnUpdate(
            SkyAssetBundleDownloadSubManager instance,
            MetaManager metaManager, dbPlayerData dbPlayerData)
        {
            // A null state compares unequal to NeedForceUpdate, so only a known force-update state
            // halts downloading.
            BundleVersionCheckResult.State? curState = BundleVersionSubManager.GetBundleVersionCheckState();
            if (curState == BundleVersionCheckResult.State.NeedForceUpdate)
            {
                return;
            }

            // Starter Pack Patch
            if (instance.IsDoneDownloadingRequired() && instance.curSuccessRequiredDownloadsMD5 == null && instance.curRequiredDownloadsMD5 != null)
            {
                // The null check on curSuccessRequiredDownloadsMD5 makes this record-and-save run
                // once per required set, after every required bundle is done.
                instance.curSuccessRequiredDownloadsMD5 = instance.curRequiredDownloadsMD5;
                instance.SaveLastCompletedRequiredDownloadsMD5(instance.curRequiredDownloadsMD5);
            }

            // The start time is taken once here so that every recursive call in OnUpdateFileCheck
            // measures its budget from the same point.
            OnUpdateFileCheck(instance, metaManager, dbPlayerData, Time.realtimeSinceStartup);
        }

        /// <summary>
        /// The bundle's registered callback is removed after it is invoked, so each registration
        /// fires at most once; a key holding a null callback is still cleared.
        /// </summary>
        private static void OnFileDownloaded(SkyAssetBundleDownloadSubManager instance, DownloadQueueEntry downloaded)
        {
            instance.completedDownloads.Add(downloaded);
            if(instance.bundleDownloadedCallback_.ContainsKey(downloaded.bundle))
            {
                instance.bundleDownloadedCallback_[downloaded.bundle]?.Invoke();
                instance.bundleDownloadedCallback_.Remove(downloaded.bundle);
            }
        }

        /// <summary>
        /// While curDownloadEntry is set, this method only polls that bundle and returns. Otherwise
        /// it pulls one entry and either starts it or, when no download is needed, completes it and
        /// recurses to the next.
        /// </summary>
        private static void OnUpdateFileCheck(SkyAssetBundleDownloadSubManager instance, MetaManager metaManager, dbPlayerData dbPlayerData, float frameStartTime)
        {   
            if (instance.manifest == null)
            {
                Log("OnUpdateFileCheck", $"Returning because manifest is null");
                return;
            }

            // On the first call this difference is near zero. It grows only across the recursion
            // below, so a long run of already-present bundles is split over several frames.
            if (Time.realtimeSinceStartup - frameStartTime > 0.1f)
            {
                Log("OnUpdateFileCheck", "Returning Because we've spent too much time");
                return;
            }

            var isHD = SkyAssetBundle.IsHD();

            if (instance.curDownloadEntry != null)
            {
                Log("OnUpdateFileCheck", $"Returning Because curDownloadEntry is not null: {instance.curDownloadEntry.bundle}");
                if(SkyFileDownloaderSubManager.instance.IsDownloadComplete(instance.curDownloadEntry.GetFullUrlFixed()))
                {
                    OnFileDownloaded(instance, instance.curDownloadEntry);
                    instance.curDownloadEntry = null;
                }
                else
                {
                    // Progress is read by the fixed backend URL plus the bundle name; with no
                    // worker or no state yet, downloadedSize falls back to 0.
                    var filestate = SkyFileDownloaderSubManager.instance.skyFileStateWorker?.GetFileState(SkyAssetBundle.BackendURLFixed + instance.curDownloadEntry.bundle);
                    if(filestate == null)
                    {
                        instance.curDownloadEntry.downloadedSize = 0;
                    }
                    else
                    {
                        instance.curDownloadEntry.downloadedSize = filestate.bytesDownloaded;
                    }
                }
                return;
            }
            
            DownloadQueueEntry fileToDownload = null;

            if (instance.requiredDownloadQueue.Count > 0)
            {
                fileToDownload = instance.requiredDownloadQueue[0];
                instance.requiredDownloadQueue.RemoveAt(0);
                Log("OnUpdateFileCheck", "Downloading Required download");
            }
            else
            {
                // Only the head of the background queue is tested. For example, a head with
                // starsReq 20 and cachedStars 15 blocks every background entry until stars reach
                // 20 or the entry is prioritized.
                if(instance.backgroundDownloadQueue != null 
                    && instance.backgroundDownloadQueue.Count > 0
                    && instance.backgroundDownloadQueue[0].starsReq <= instance.cachedStars)
                {
                    fileToDownload = instance.backgroundDownloadQueue[0];
                    instance.backgroundDownloadQueue.RemoveAt(0);
                }
            }

            if (fileToDownload == null)
            {
                if (instance.manifest != null) // ensure that we did check all assets
                {
                    // Once both queues are drained, a forced checksum pass that was not set for
                    // the whole session is switched off.
                    if (instance.isForceMD5_ && !instance.isSessionForceMD5_)
                    {
                        SkyAssetBundleDownloadSubManager.SetForceCheckMD5(false); 
                    }
                }
                Log("OnUpdateFileCheck", "No New Download");
                return;
            }

            string bundleFileName = fileToDownload.bundle;
            string relativeURLPath = SkyAssetBundle.BackendURLDownload() + bundleFileName;
            string persistFilePath = SkyAssetBundle.BundleRootPath + bundleFileName;
            string streamFilePath = SkyAssetBundle.BundleRootPathStream + bundleFileName;

            string md5 = instance.manifest.GetAssetBundleCheckSumsCompressed(bundleFileName);

            bool isNeedDownload = false;
            try
            {
                // The catch shows a reload popup whose accept and close callbacks both call
                // ForceReloadGame; the entry, already removed from its queue, is not put back.
                isNeedDownload = IsNeedDownload(instance, bundleFileName, instance.isForceMD5_, isHD);
            }
            catch (Exception e)
            {
                Debug.LogError("[SkyAssetBundleDownloadSubManager].OnUpdate Encountered Error While Trying Check IsNeedDownload: " + bundleFileName + " ---- " + e.Message);
                PopupMessageManager.instance.PopupMessage(
                    (StringParamLoc)(string)null,
                    ((StringParamLoc)(ScriptLocalization.Error.AssetUpdateError)),
                    ((StringParamLoc)(ScriptLocalization.Word.Reload)),
                    null,
                    false,
                    null,
                    null,
                    new PopupMessageManager.DialogCallback(MetaManager.instance.ForceReloadGame),
                    new PopupMessageManager.DialogCallback(MetaManager.instance.ForceReloadGame),
                    null,
                    false,
                    true,
                    PopupMessageManager.RejectOnCloseType.RejectedEval,
                    false,
                    null,
                    null,
                    UIDialogGeneric.Mode.Type_1);
                return;
            }

            if (!isNeedDownload)
            {
                // Outside simulator mode, zip bundles still go through CheckAndDownloadFile even
                // when no download is needed.
                if (bundleFileName.Contains(".zip") && !SkyAssetBundle.IsSimulatorMode())
                {
                    SkyFileDownloaderSubManager.instance.CheckAndDownloadFile(relativeURLPath, persistFilePath, streamFilePath, md5, (err) => { });
                }
                OnFileDownloaded(instance, fileToDownload);
                // Recursion moves to the next queued entry in the same frame; the 0.1 second test
                // at the top ends the chain.
                OnUpdateFileCheck(instance, metaManager, dbPlayerData, frameStartTime);
                return;
            }
            
            // Download it
            SkyFileDownloaderSubManager.instance.CheckAndDownloadFile(relativeURLPath, persistFilePath, streamFilePath, md5, (err) => { });
            // From now on later calls poll this bundle instead of starting another.
            instance.curDownloadEntry = fileToDownload;
            Log("OnUpdateFileCheck", $"Started New Download: {relativeURLPath}");
            return;
        }

        /// <summary>
        /// Returns true when the recorded state is missing, not downloaded, or carries a checksum
        /// different from the manifest's. A matching state is trusted unless isCheckMD5 is set or
        /// the state has an error. In that case the file itself must exist and hash to the manifest
        /// checksum.
        /// </summary>
        private static bool IsNeedDownload(SkyAssetBundleDownloadSubManager instance, string fileToDownload, bool isCheckMD5, bool isHD)
        {
            if (SkyAssetBundle.IsSimulatorMode() && !fileToDownload.EndsWith(".json"))
            {
                return false;
            }
            
            string md5 = instance.manifest.GetAssetBundleCheckSumsCompressed(fileToDownload);
            if (md5 == null)
            {
                // OnUpdateFileCheck catches this and turns it into the reload popup.
                throw new UnityException("[SkyAssetBundleDownloadSubManager] Unable to get checksum for " + fileToDownload);
            }

            string urlPath = SkyAssetBundle.BackendURLFixed + fileToDownload;
            SkyFileState state = SkyFileDownloaderSubManager.instance.skyFileStateWorker.GetFileState(urlPath);
            if (state == null)
            {
                return true;
            }

            if (state.status == SkyFileDownloadStatus.NOT_DOWNLOADED)
            {
                return true;
            }

            if (state.checksum != md5)
            {
                return true;
            }

            if (!isCheckMD5 && !state.isErr)
            {
                return false;
            }

            // do actual md5 check
            string filePath = null;
            bool isStreaming = false;
            string actualMD5 = "";
            // Bundles recorded as downloaded to streaming data are read from streamingDataPath
            // joined with their relative path; all others are read from their persistent path.
            if (state.status == SkyFileDownloadStatus.DOWNLOADED_STREAMING)
            {
                filePath = System.IO.Path.Combine(DataPath.streamingDataPath, state.streamRelativePath);
                isStreaming = true;

            }
            else
            {
                filePath = state.persistPath;
                isStreaming = false;
            }

            if (!FileUtil.FileExists(filePath, isStreaming))
            {
                return true;
            }
            
            return !FileUtil.IsMatchCheckSum(filePath, md5, isStreaming, ref actualMD5);
        }

        /// <summary>
        /// Searches the required queue first, then the background queue. Setting starsReq to -1
        /// lets the entry pass the background stars gate whenever cachedStars is zero or more. A
        /// bundle already in flight, or absent from both queues, is left alone.
        /// </summary>
        public static void PrioritizeDownloadBundle(SkyAssetBundleDownloadSubManager instance,string bundleName, int newPriority)
        {
            if (SkyAssetBundle.IsSimulatorMode())
            {
                return;
            }

            if (string.IsNullOrEmpty(bundleName))
            {
                return;
            }

            var bundleFileName = SkyAssetBundleDownloadSubManager.BundleNameToFileName(bundleName);
            // If it's already downloading, just return
            if (instance.curDownloadEntry?.bundle == bundleFileName)
            {
                return;
            }

            // Try to find this asset in the queue
            int indexToModify = -1;
            List<DownloadQueueEntry> downloadQueue = null;
            indexToModify = instance.requiredDownloadQueue.FindIndex((downloadEntry) => downloadEntry.bundle == bundleFileName);
            if (indexToModify >= 0)
            {
                downloadQueue = instance.requiredDownloadQueue;
            }
            else
            {
                indexToModify = instance.backgroundDownloadQueue.FindIndex((downloadEntry) => downloadEntry.bundle == bundleFileName);
                if (indexToModify >= 0)
                {
                    downloadQueue = instance.backgroundDownloadQueue;
                }
            }

            if (indexToModify < 0)
            {
                SkyDebug.LogWarning($"[SkyAssetBundleDownloadSubManager].PrioritizeDownloadBundle Could not find file to download: {bundleFileName}");
                return;
            }

            // Set the priority or reset it
            var modifiedBundle = downloadQueue[indexToModify];
            modifiedBundle.starsReq = -1;
            modifiedBundle.priority = newPriority;

            downloadQueue.RemoveAt(indexToModify);
            downloadQueue.Insert(0, modifiedBundle);

            // Then sort again
            downloadQueue.Sort(SortDownloadQueueEntry);
        }

        /// <summary>
        /// Orders entries by higher priority first, then by lower starsReq. For example, priorities
        /// 5 and 2 give 2 - 5 = -3, so the priority 5 entry comes first. With equal priorities,
        /// starsReq 10 and 4 give 6, so the starsReq 4 entry comes first.
        /// </summary>
        private static int SortDownloadQueueEntry(DownloadQueueEntry item1, DownloadQueueEntry item2)
        {
            if (item1.priority != item2.priority)
            {
                //Higher priority goes to the top of the list
                return item2.priority - item1.priority;
            }
            long starsDiff = item1.starsReq - item2.starsReq;
            if (starsDiff > 0)
            {
                return 1;
            }
            // only when things are the same, keep them in previous sorted order
            if (starsDiff == 0)
            {
                return 0;
            }
            return -1;
        }
    }
}
