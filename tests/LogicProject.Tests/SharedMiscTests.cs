using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Miraren;
using Miraren.AssetBundle;
using Miraren.Networking.Downloader;
using Miraren.SkyStore;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace LogicProject.Tests
{
    public class SharedMiscTests
    {
        static SkySpecialOfferSetBase Set(string id, params string[] offerIds)
        {
            return new SkySpecialOfferSetBase { id = id, offers = System.Array.ConvertAll(offerIds, o => new SkySpecialOffer { id = o }) };
        }

        [Fact]
        public void SH_47_LookUpStoreOffers()
        {
            SkySpecialOfferSetBase box = Set("boxes", "box1", "box2");
            SkyStoreData store = new SkyStoreData
            {
                permanentOffers = new[] { Set("perm", "p1") },
                gemOfferSets = new[] { Set("gems", "g1") },
                lootboxOfferSets = new[] { box }
            };

            Assert.Equal(SkySpecialOfferType.Lootbox, store.GetOfferTypeByOfferId("box2"));
            Assert.Equal(SkySpecialOfferType.Permanent, store.GetOfferTypeByOfferId("p1"));
            Assert.Equal(4, store.GetOffersByType(SkySpecialOfferType.Paygo).Count);
            Assert.Equal(SkySpecialOfferType.Unknown, store.GetOfferTypeByOfferId("nope"));
            Assert.Same(box, store.GetOfferSetByOfferId("box1"));
            Assert.Same(box, store.GetOfferSetById("boxes"));
            Assert.Equal("g1", store.GetOfferById("g1").id);
            Assert.Null(store.GetOfferById(""));
        }

        static T Start<T>()
        {
            new GameObject("MetaManager").AddComponent<MetaManager>();
            return MetaManager.instance.GetSubManager<T>();
        }

        static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                EngineLoop.RunFrame(1f / 30f);
            }
        }

        [Fact]
        public void SH_16_UnloadIdleBundleAfter30Frames()
        {
            StartTests.Run(() =>
            {
                SkyAssetBundle bundles = Start<SkyAssetBundle>();
                Directory.CreateDirectory(SkyAssetBundle.BundleRootPath);
                File.WriteAllText(SkyAssetBundle.BundleRootPath + "sh16_a", "a");
                File.WriteAllText(SkyAssetBundle.BundleRootPath + "sh16_b", "b");
                UnityEngine.AssetBundle a = bundles.LoadAssetBundle("sh16_a");
                bundles.LoadAssetBundle("sh16_b");
                bundles.OnUnloadRequested("sh16_a");
                bundles.OnUnloadRequested("sh16_b");
                bundles.LoadAssetBundle("sh16_b");

                RunFrames(29);
                Assert.True(bundles.m_bundleCache.ContainsKey("sh16_a"));
                RunFrames(1);
                Assert.False(bundles.m_bundleCache.ContainsKey("sh16_a"));
                Assert.True(a == null);
                Assert.True(bundles.m_bundleCache.ContainsKey("sh16_b"));
            });
        }

        [Fact]
        public void BundleThatFailsToLoadIsRequeuedAtMostThreeTimes()
        {
            StartTests.Run(() =>
            {
                SkyAssetBundle bundles = Start<SkyAssetBundle>();
                SkyAssetBundleDownloadSubManager downloads = MetaManager.instance.GetSubManager<SkyAssetBundleDownloadSubManager>();
                string url = SkyAssetBundle.BackendURLFixed + "sh16_c";
                Directory.CreateDirectory(SkyAssetBundle.BackendURLFixed);
                File.WriteAllText(url, "c");
                string md5 = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("c"))).ToLowerInvariant();
                for (int attempt = 1; attempt <= 4; attempt++)
                {
                    SkyFileDownloaderSubManager.instance.CheckAndDownloadFile(url, SkyAssetBundle.BundleRootPath + "sh16_c", null, md5, null);
                    Assert.Equal(SkyFileDownloadStatus.DOWNLOADED, downloads.GetAssetBundleDownloadState("sh16_c"));
                    downloads.completedDownloads.Add(new DownloadQueueEntry { bundle = "sh16_c" });
                    File.Delete(SkyAssetBundle.BundleRootPath + "sh16_c");

                    Assert.Null(bundles.LoadAssetBundle("sh16_c"));
                }
                Assert.Equal(3, downloads.backgroundDownloadQueue.Count);
                Assert.Single(downloads.completedDownloads);
                Assert.Equal(SkyFileDownloadStatus.DOWNLOADED, downloads.GetAssetBundleDownloadState("sh16_c"));
            });
        }
    }
}
