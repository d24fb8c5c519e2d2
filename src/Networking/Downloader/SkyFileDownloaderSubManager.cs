using System;
using System.Collections.Generic;
using System.IO;
using Miraren.Util;
using UnityEngine;

namespace Miraren.Networking.Downloader
{
    public enum SkyFileDownloadStatus
    {
        NOT_DOWNLOADED,
        DOWNLOADED,
        DOWNLOADED_STREAMING
    }

    /// <summary>
    /// What is known locally about one downloadable file.
    /// </summary>
    public class SkyFileState
    {
        public SkyFileDownloadStatus status;
        public string checksum;
        public bool isErr;
        public string persistPath;
        public string streamRelativePath;
        public long bytesDownloaded;
    }

    /// <summary>
    /// File states by URL.
    /// </summary>
    public class SkyFileStateWorker
    {
        readonly Dictionary<string, SkyFileState> fileStates = new Dictionary<string, SkyFileState>();

        public SkyFileState GetFileState(string url)
        {
            return fileStates.TryGetValue(url, out SkyFileState state) ? state : null;
        }

        public SkyFileState GetOrAddFileState(string url)
        {
            if (!fileStates.TryGetValue(url, out SkyFileState state))
            {
                state = new SkyFileState();
                fileStates.Add(url, state);
            }
            return state;
        }
    }

    /// <summary>
    /// Fetches files to the device and records their state. This build has no network: a URL names a file
    /// of the local folder that stands in for the content server, and the fetch is a copy.
    /// </summary>
    public class SkyFileDownloaderSubManager : MonoBehaviour
    {
        public static SkyFileDownloaderSubManager instance { get; private set; }

        public SkyFileStateWorker skyFileStateWorker = new SkyFileStateWorker();

        void Awake()
        {
            instance = this;
        }

        public bool IsDownloadComplete(string url)
        {
            SkyFileState state = skyFileStateWorker.GetFileState(url);
            return state != null && state.status != SkyFileDownloadStatus.NOT_DOWNLOADED;
        }

        /// <summary>
        /// Copies the file at url to persistPath and checks it against checksum. onDone gets null on success,
        /// otherwise the error; a failed fetch leaves the file not downloaded and flagged.
        /// </summary>
        public void CheckAndDownloadFile(string url, string persistPath, string streamPath, string checksum, Action<string> onDone)
        {
            SkyFileState state = skyFileStateWorker.GetOrAddFileState(url);
            state.persistPath = persistPath;
            state.checksum = checksum;
            string error = null;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(persistPath));
                File.Copy(url, persistPath, true);
                string actualChecksum = "";
                if (!FileUtil.IsMatchCheckSum(persistPath, checksum, false, ref actualChecksum))
                {
                    error = $"checksum {actualChecksum} does not match {checksum}";
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            state.isErr = error != null;
            state.status = error == null ? SkyFileDownloadStatus.DOWNLOADED : SkyFileDownloadStatus.NOT_DOWNLOADED;
            state.bytesDownloaded = error == null ? new FileInfo(persistPath).Length : 0;
            if (error != null)
            {
                SkyDebug.LogWarning("[SkyFileDownloaderSubManager].CheckAndDownloadFile " + url + ": " + error);
            }
            onDone?.Invoke(error);
        }
    }
}
