using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Miraren.Account;
using Miraren.Networking.Downloader;
using Newtonsoft.Json;
using UnityEngine;

namespace Miraren.AssetBundle
{
    /// <summary>
    /// A bundle of the manifest, as it waits in a download queue.
    /// </summary>
    public class DownloadQueueEntry
    {
        public string bundle;
        public string checksum;
        public bool isRequired;
        public int priority;
        public int starsReq;
        public long downloadedSize;

        public string GetFullUrlFixed() => SkyAssetBundle.BackendURLFixed + bundle;
    }

    /// <summary>
    /// The server's list of bundles with the checksum of each compressed file.
    /// </summary>
    public class SkyAssetBundleManifest
    {
        public string version;
        public DownloadQueueEntry[] bundles = new DownloadQueueEntry[0];

        public string GetAssetBundleCheckSumsCompressed(string bundleFileName)
        {
            return Array.Find(bundles, entry => entry.bundle == bundleFileName)?.checksum;
        }
    }

    /// <summary>
    /// Keeps the bundle download queues (required first, background behind a star gate) and the bundles
    /// done, from the manifest on the content server; SkyAssetBundleDownloadSubManagerExtension runs them.
    /// </summary>
    public class SkyAssetBundleDownloadSubManager : MetaSubManager
    {
        const string ManifestFileName = "manifest.json";
        const string KEY_FORCE_MD5 = "AssetBundleForceMD5";
        const string KEY_REQUIRED_MD5 = "AssetBundleLastCompletedRequiredMD5";

        public SkyAssetBundleManifest manifest;
        public List<DownloadQueueEntry> requiredDownloadQueue = new List<DownloadQueueEntry>();
        public List<DownloadQueueEntry> backgroundDownloadQueue = new List<DownloadQueueEntry>();
        public List<DownloadQueueEntry> completedDownloads = new List<DownloadQueueEntry>();
        public DownloadQueueEntry curDownloadEntry;
        public Dictionary<string, Action> bundleDownloadedCallback_ = new Dictionary<string, Action>();
        public int cachedStars;
        public bool isForceMD5_;
        public bool isSessionForceMD5_;
        public string curRequiredDownloadsMD5;
        public string curSuccessRequiredDownloadsMD5;

        /// <summary>
        /// Reads the server's manifest and queues every bundle in it, highest priority and lowest star gate first.
        /// </summary>
        protected override void OnInit()
        {
            isForceMD5_ = PlayerPrefs.GetInt(KEY_FORCE_MD5, 0) == 1;
            string manifestPath = SkyAssetBundle.BackendURLFixed + ManifestFileName;
            if (!File.Exists(manifestPath))
            {
                SkyDebug.Log("[SkyAssetBundleDownloadSubManager].OnInit No manifest at " + manifestPath);
                return;
            }
            manifest = JsonConvert.DeserializeObject<SkyAssetBundleManifest>(File.ReadAllText(manifestPath));
            foreach (DownloadQueueEntry entry in manifest.bundles.OrderByDescending(e => e.priority).ThenBy(e => e.starsReq))
            {
                (entry.isRequired ? requiredDownloadQueue : backgroundDownloadQueue).Add(entry);
            }
            string requiredChecksums = string.Join(",", manifest.bundles.Where(e => e.isRequired).Select(e => e.checksum));
            curRequiredDownloadsMD5 = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(requiredChecksums))).ToLowerInvariant();
        }

        protected override void OnUpdate() => SkyAssetBundleDownloadSubManagerExtension.OnUpdate(this, MetaManager.instance, MetaManager.instance.GetSubManager<PlayerDataSubManager>()?.GetDbPlayerData());

        public void PrioritizeDownloadBundle(string bundleName, int newPriority) => SkyAssetBundleDownloadSubManagerExtension.PrioritizeDownloadBundle(this, bundleName, newPriority);

        public static string BundleNameToFileName(string bundleName)
        {
            return bundleName.ToLowerInvariant();
        }

        /// <summary>
        /// Hash every bundle file when it is next checked, instead of trusting its recorded checksum; kept across
        /// launches until switched off.
        /// </summary>
        public static void SetForceCheckMD5(bool isForce)
        {
            PlayerPrefs.SetInt(KEY_FORCE_MD5, isForce ? 1 : 0);
            SkyAssetBundleDownloadSubManager instance = MetaManager.instance?.GetSubManager<SkyAssetBundleDownloadSubManager>();
            if (instance != null)
            {
                instance.isForceMD5_ = isForce;
            }
        }

        public bool IsDoneDownloadingRequired()
        {
            return requiredDownloadQueue.Count == 0 && curDownloadEntry?.isRequired != true;
        }

        public void SaveLastCompletedRequiredDownloadsMD5(string requiredDownloadsMD5)
        {
            PlayerPrefs.SetString(KEY_REQUIRED_MD5, requiredDownloadsMD5);
        }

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
        /// A bundle failed to load, so downloaded files are no longer trusted: the next checks hash them.
        /// </summary>
        public void TriggerFileChecksOnLoad(string bundleFileName)
        {
            SetForceCheckMD5(true);
        }
    }
}
