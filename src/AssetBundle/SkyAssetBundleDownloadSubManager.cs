using System.Collections.Generic;
using Miraren.Networking.Downloader;
using UnityEngine;

namespace Miraren.AssetBundle
{
    /// <summary>
    /// A bundle waiting in a download queue.
    /// </summary>
    public class DownloadQueueEntry
    {
        public string bundle;
        public int priority;
        public long starsReq;
        public long downloadedSize;

        public string GetFullUrlFixed() => SkyAssetBundle.BackendURLFixed + bundle;
    }

    /// <summary>
    /// Keeps the bundle download queues (required first, background behind them) and the bundles done.
    /// </summary>
    public class SkyAssetBundleDownloadSubManager : MonoBehaviour
    {
        public List<DownloadQueueEntry> requiredDownloadQueue = new List<DownloadQueueEntry>();
        public List<DownloadQueueEntry> backgroundDownloadQueue = new List<DownloadQueueEntry>();
        public List<DownloadQueueEntry> completedDownloads = new List<DownloadQueueEntry>();

        SkyFileState GetFileState(string bundleFileName)
        {
            return SkyFileDownloaderSubManager.instance?.skyFileStateWorker.GetFileState(SkyAssetBundle.BackendURLFixed + bundleFileName);
        }

        public SkyFileDownloadStatus GetAssetBundleDownloadState(string bundleFileName)
        {
            return GetFileState(bundleFileName)?.status ?? SkyFileDownloadStatus.NOT_DOWNLOADED;
        }

        /// <summary>
        /// Marks the bundle as not downloaded, so it is fetched again.
        /// </summary>
        public void ResetAssetBundleDownloadState(string bundleFileName)
        {
            SkyFileState state = GetFileState(bundleFileName);
            if (state != null)
            {
                state.status = SkyFileDownloadStatus.NOT_DOWNLOADED;
                state.bytesDownloaded = 0;
            }
        }

        /// <summary>
        /// A bundle failed to load: flag its file so the next check hashes it instead of trusting its state.
        /// </summary>
        public void TriggerFileChecksOnLoad(string bundleFileName)
        {
            SkyFileState state = GetFileState(bundleFileName);
            if (state != null)
            {
                state.isErr = true;
            }
        }
    }
}
