/*
 * Provides a static hook that takes the MetaManager and only writes one debug log line, leaving
 * the manager unchanged.
 */
using HotfixLoader;
using Miraren;
using UnityEngine;

namespace Miraren
{
    public static class MetaManagerExt
    {
        public static void OnHotfixLoaderInitialized(MetaManager metaManager)
        {
            SkyDebug.Log("[MetaManagerExt].OnHotfixLoaderInitialized");
        }
    }
}
