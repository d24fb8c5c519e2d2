/*
 * Drives asset bundle downloads for a SkyAssetBundleDownloadSubManager one bundle at a time,
 * working on fields that manager holds: its two queues, the entry in flight and the completed
 * list. OnUpdate is called with the manager each time; it records the required-downloads MD5 once
 * required work is done, then hands off to OnUpdateFileCheck, which either polls the entry in
 * flight or dequeues the next one. Required entries go before background ones, and a background
 * entry waits until the cached prestige level reaches its own. PrioritizeDownloadBundle reorders
 * the queues in the order SortDownloadQueueEntry defines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Miraren.Analytics;
using Miraren.Networking.Downloader;
using Miraren.Util;
using Miraren.View;

namespace Miraren.AssetBundle
{
    public static class SkyAssetBundleDownloadSubManagerExt
    {
        /// <summary>
        /// This flag only gates the Log helper below; messages sent straight to SkyDebug.Log or
        /// UnityEngine.Debug print regardless of it.
        /// </summary>
        public static bool isDebug = false;

        private static void Log(string functionName, string msg)
        {
            if (!isDebug)
            {
                return;
            }

            SkyDebug.Log("[SkyAssetBundleDownloadSubManagerExtension]." + functionName + ": " + msg);
        }

        public static int GetDlMode()
        {
            return 1;
        }

        public static void OnUpdate(SkyAssetBundleDownloadSubManager instance, MetaManager metaManager, dbPlayer dbPlayerData)
        {
            // The MD5 is copied into curSuccessRequiredDownloadsMD5 and saved only while that
            // field is still null. So the save runs once after required downloads finish, not on
            // every later frame, until the field is null again.
            if (instance.IsDoneDownloadingRequired() && instance.curSuccessRequiredDownloadsMD5 == null && instance.curRequiredDownloadsMD5 != null)
            {
                instance.curSuccessRequiredDownloadsMD5 = instance.curRequiredDownloadsMD5;

                instance.SaveLastCompletedRequiredDownloadsMD5(instance.curRequiredDownloadsMD5);
            }

            //Check the download is complete
            var frameStartTime = UnityEngine.Time.realtimeSinceStartup;
            // The start time is taken once here and passed down, so every recursive call in
            // OnUpdateFileCheck measures its time budget against the same moment.
            OnUpdateFileCheck(instance, metaManager, dbPlayerData, frameStartTime);
        }

        /// <summary>
        /// Adds a finished entry to completedDownloads and fires its per-bundle callback at most
        /// once, because the key is removed right after the invoke. A null callback stored under
        /// the key is removed without being called.
        /// </summary>
        private static void OnFileDownloaded(SkyAssetBundleDownloadSubManager instance, DownloadQueueEntry downloaded)
        {
            instance.completedDownloads.Add(downloaded);

            if (instance.bundleDownloadedCallback_.ContainsKey(downloaded.bundle))
            {
                instance.bundleDownloadedCallback_[downloaded.bundle]?.Invoke();
                instance.bundleDownloadedCallback_.Remove(downloaded.bundle);
            }
        }

        private static void OnUpdateFileCheck(SkyAssetBundleDownloadSubManager instance, MetaManager metaManager, dbPlayer dbPlayerData, float frameStartTime)
        {
            if (instance.manifest == null)
            {
                Log(nameof(OnUpdateFileCheck), $"Returning because manifest is null");
                return;
            }

            // Bounds the recursion further down: each bundle that turns out not to need
            // downloading calls back into this method. Once more than 0.1 s of real time has
            // passed since frameStartTime, the rest waits for a later call.
            if (UnityEngine.Time.realtimeSinceStartup - frameStartTime > 0.1f)
            {
                Log(nameof(OnUpdateFileCheck), $"Returning Because we've spent too much time");
                return;
            }

            var isHD = SkyAssetBundle.IsHD();

            // Only one download is in flight at a time; while curDownloadEntry is set, this call
            // just polls it and never starts another.
            if (instance.curDownloadEntry != null)
            {
                Log(nameof(OnUpdateFileCheck), $"Returning Because curDownloadEntry is not null: {instance.curDownloadEntry.bundle}");

                //Check and see if it's completed
                var isCompleted = SkyFileDownloaderSubManager.instance.IsDownloadComplete(instance.curDownloadEntry.GetFullUrlFixed(), false);

                if (isCompleted)
                {
                    // curDownloadEntry is cleared only after OnFileDownloaded has run, so the next
                    // call can dequeue a new entry.
                    OnFileDownloaded(instance, instance.curDownloadEntry);
                    instance.curDownloadEntry = null;
                }
                else
                {
                    var fullDownloadUrl = SkyAssetBundle.BackendURLFixed + instance.curDownloadEntry.bundle;
                    var fileState = SkyFileDownloaderSubManager.instance.skyFileStateWorker.GetFileState(fullDownloadUrl);
                    if (fileState != null)
                    {
                        // While the download runs, progress is copied into downloadedSize from the
                        // downloader's file state, when one exists.
                        instance.curDownloadEntry.downloadedSize = fileState.bytesDownloaded;
                    }
                }

                return;
            }

            DownloadQueueEntry toDownload = null;
            // Required entries are taken from the front of their list first; the background queue
            // is used only when the required queue is empty.
            if (instance.requiredDownloadQueue.Count > 0)
            {
                toDownload = instance.requiredDownloadQueue[0];
                instance.requiredDownloadQueue.RemoveAt(0);
                Log(nameof(OnUpdateFileCheck), "Downloading Required download");
            }
            else if (instance.backgroundDownloadQueue != null && instance.backgroundDownloadQueue.Count > 0 && instance.backgroundDownloadQueue[0].prestigeLvl <= instance.cachedPrestigeLvl)
            {
                // A background entry starts only if its prestigeLvl is at most cachedPrestigeLvl.
                // Only the head is checked, so a head that fails the gate holds back every entry
                // behind it.
                toDownload = instance.backgroundDownloadQueue[0];
                instance.backgroundDownloadQueue.RemoveAt(0);
                SkyDebug.Log($"[SkyAssetBundleDownloadSubManagerExtension].{nameof(OnUpdateFileCheck)} Beginning New Download by Prestige: {toDownload.bundle} at {toDownload.prestigeLvl}");
            }

            if (toDownload == null)
            {
                if (instance.manifest != null)
                {
                    // With nothing left to start, a forced MD5 check is switched off again unless
                    // it was forced for the whole session.
                    if (instance.isForceMD5_ && !instance.isSessionForceMD5_)
                    {
                        SkyAssetBundleDownloadSubManager.SetForceCheckMD5(false);
                    }
                }

                Log(nameof(OnUpdateFileCheck), "No New Download");

                return;
            }

            var toDownloadName = toDownload.bundle;
            var urlName = SkyAssetBundle.BackendURLDownload() + toDownloadName;
            var target = SkyAssetBundle.BundleRootPath + toDownloadName;
            var streamTarget = SkyAssetBundle.BundleRootPathStream + toDownloadName;
            var checksum = instance.manifest.GetAssetBundleCheckSumsCompressed(toDownloadName);


            var isNeedDownload = false;
            try
            {
                // IsNeedDownload throws when the manifest has no checksum for the file. That case
                // shows a popup whose accept and cancel both call ForceReloadGame.
                isNeedDownload = IsNeedDownload(instance, toDownloadName, instance.isForceMD5_, isHD);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError($"[{nameof(SkyAssetBundleDownloadSubManager)}].{nameof(OnUpdate)} Encountered Error While Trying Check {nameof(IsNeedDownload)}: {toDownloadName} ---- {e.Message}");
                MetaManager.MetaView.GetSubView<PopupDialogSubView>().ShowPopupDialog(null, I2.Loc.ScriptLocalization.Error.AssetUpdateError, I2.Loc.ScriptLocalization.Word.Reload, onAccept: MetaManager.instance.ForceReloadGame, onCancel: MetaManager.instance.ForceReloadGame);
                return;
            }

            if (!isNeedDownload)
            {
                // A file already present and valid counts as downloaded. The method then recurses
                // at once to try the next entry in the same call, within the 0.1 s limit above.
                OnFileDownloaded(instance, toDownload);

                OnUpdateFileCheck(instance, metaManager, dbPlayerData, frameStartTime);

                SkyDebug.Log($"[SkyAssetBundleDownloadSubManagerExtension].{nameof(OnUpdateFileCheck)} New File does not need download: {toDownload.bundle}");
                return;
            }

            // Starts the transfer with the manifest checksum. Completion is detected on later
            // calls by polling IsDownloadComplete for curDownloadEntry, not through this callback.
            SkyFileDownloaderSubManager.instance.CheckAndDownloadFile(urlName, target, streamTarget, checksum, (err) =>
            {
            });
            instance.curDownloadEntry = toDownload;

            Log(nameof(OnUpdateFileCheck), $"Started New Download: {urlName}");
        }

        /// <summary>
        /// Returns true when the file must be fetched. It checks from cheapest to costliest:
        /// simulator mode, the recorded file state, the recorded checksum, and only then the file
        /// on disk.
        /// </summary>
        private static bool IsNeedDownload(SkyAssetBundleDownloadSubManager instance, string fileToDownload, bool isCheckMD5, bool isHD)
        {
            // In simulator mode only .json files are ever fetched; every other file counts as
            // present.
            if (SkyAssetBundle.IsSimulatorMode() && !fileToDownload.EndsWith(".json"))
            {
                return false;
            }

            var manifestChecksum = instance.manifest.GetAssetBundleCheckSumsCompressed(fileToDownload);
            // A bundle with no manifest checksum is raised as an error rather than downloaded;
            // OnUpdateFileCheck catches it and offers a reload.
            if (manifestChecksum == null)
            {
                throw new UnityEngine.UnityException($"[{nameof(SkyAssetBundleDownloadSubManager)}] Unable to get checksum for {fileToDownload}");
            }

            var url = SkyAssetBundle.BackendURLFixed + fileToDownload;
            var fileState = SkyFileDownloaderSubManager.instance.skyFileStateWorker.GetFileState(url);

            // No recorded state, or an Unknown status, is treated as an absent file, so it is
            // fetched.
            if (fileState == null)
            {
                return true;
            }

            if (fileState.status == SkyFileDownloadStatus.Unknown)
            {
                return true;
            }

            // A recorded checksum that differs from the manifest means the local copy does not
            // match, so it is fetched again without reading the file.
            if (fileState.checksum != manifestChecksum)
            {
                return true;
            }

            // The disk is read only when an MD5 check is forced or the recorded state has an error
            // flag. Otherwise the matching recorded checksum is trusted and the method returns
            // false.
            if (isCheckMD5 || fileState.isErr)
            {
                string fileFullPath = null;
                bool isWriteToSreamingPath = false;
                // Files with status OVERWRITTEN_EMBEDDED sit under the streaming data path. Both
                // the path and the streaming flag passed to FileUtil switch on this status.
                if (fileState.status == SkyFileDownloadStatus.OVERWRITTEN_EMBEDDED)
                {
                    fileFullPath = Path.Combine(DataPath.streamingDataPath, fileState.streamRelativePath);
                    isWriteToSreamingPath = true;
                }
                else
                {
                    fileFullPath = fileState.persistPath;
                    isWriteToSreamingPath = false;
                }

                if (!FileUtil.FileExists(fileFullPath, isWriteToSreamingPath))
                {
                    return true;
                }

                var actualChecksum = "";
                // A download is needed when the file's checksum does not match the manifest;
                // actualChecksum is filled in by the call but not read here.
                return !FileUtil.IsMatchCheckSum(fileFullPath, manifestChecksum, isWriteToSreamingPath, ref actualChecksum);
            }

            return false;
        }

        /// <summary>
        /// Moves one queued bundle to the front of its queue with the given priority and then
        /// re-sorts that queue. A bundle that is already downloading, or not queued at all, is left
        /// alone.
        /// </summary>
        public static void PrioritizeDownloadBundle(SkyAssetBundleDownloadSubManager instance, string bundleName, int newPriority)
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

            // Queue entries hold file names, so the bundle name is converted before comparing. The
            // entry in flight cannot be reordered.
            if (instance.curDownloadEntry?.bundle == bundleFileName)
            {
                return;
            }

            int foundIndex = -1;
            List<DownloadQueueEntry> foundList = null;

            // The required queue is searched first, so a bundle present in both queues is
            // reordered only in the required one.
            foundIndex = instance.requiredDownloadQueue.FindIndex((DownloadQueueEntry downloadEntry) =>
            {
                return downloadEntry.bundle == bundleFileName;
            });

            if (foundIndex >= 0)
            {
                foundList = instance.requiredDownloadQueue;
            }
            else
            {
                foundIndex = instance.backgroundDownloadQueue.FindIndex((DownloadQueueEntry downloadEntry) =>
                {
                    return downloadEntry.bundle == bundleFileName;
                });

                if (foundIndex >= 0)
                {
                    foundList = instance.backgroundDownloadQueue;
                }
            }

            if (foundIndex < 0)
            {
                SkyDebug.LogWarning($"[{nameof(SkyAssetBundleDownloadSubManager)}].{nameof(PrioritizeDownloadBundle)} Could not find file to download: {bundleFileName}");
                return;
            }

            var toMove = foundList[foundIndex];
            // Setting prestigeLvl to -1 lets the entry pass the prestige gate in OnUpdateFileCheck
            // whenever cachedPrestigeLvl is 0 or more. It also sorts the entry ahead of
            // equal-priority entries that have a higher prestigeLvl.
            toMove.prestigeLvl = -1;
            toMove.priority = newPriority;

            foundList.RemoveAt(foundIndex);
            foundList.Insert(0, toMove);

            // After the sort, position follows SortDownloadQueueEntry. The entry stays first only
            // if no other entry has a higher priority, or an equal priority with a lower
            // prestigeLvl.
            foundList.Sort(SortDownloadQueueEntry);
        }

        /// <summary>
        /// Orders entries by priority, highest first, then by prestigeLvl, lowest first. For
        /// priorities 5 and 2 it returns 2 - 5 = -3, so the priority-5 entry comes first. At equal
        /// priority, prestige 1 against 3 gives a difference of -2 and returns -1, so prestige 1
        /// comes first.
        /// </summary>
        private static int SortDownloadQueueEntry(DownloadQueueEntry item1, DownloadQueueEntry item2)
        {
            if (item1.priority != item2.priority)
            {
                return item2.priority - item1.priority;
            }

            var difference = item1.prestigeLvl - item2.prestigeLvl;

            if (difference > 0)
            {
                return 1;
            }
            else if (difference == 0)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
    }
}
