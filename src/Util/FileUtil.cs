using System;
using System.IO;
using System.Security.Cryptography;

namespace Miraren.Util
{
    public static class FileUtil
    {
        /// <summary>
        /// isStreaming: the path is in the read-only data shipped with the app rather than in storage.
        /// </summary>
        public static bool FileExists(string path, bool isStreaming = false)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }

        /// <summary>
        /// Compares the file's MD5 (lower-case hex) with checksum; actualChecksum gets the file's own.
        /// </summary>
        public static bool IsMatchCheckSum(string path, string checksum, bool isStreaming, ref string actualChecksum)
        {
            using (FileStream stream = File.OpenRead(path))
            using (MD5 md5 = MD5.Create())
            {
                actualChecksum = Convert.ToHexString(md5.ComputeHash(stream)).ToLowerInvariant();
            }
            return string.Equals(actualChecksum, checksum, StringComparison.OrdinalIgnoreCase);
        }
    }
}
