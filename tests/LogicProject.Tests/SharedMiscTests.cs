/*
 * Tests shared game systems by driving the engine loop frame by frame: store offer lookups, asset
 * bundle caching and background downloads, audio controllers and listeners, the music playlist,
 * voice blips, closing overlays by tapping the dimmed background, the rate-us prompt, the speech
 * dialog, and chest and cost widgets. Most test bodies run inside StartTests.Run, whose returned
 * output some tests search for logged warnings or calls. The helpers Start, RunFrames and
 * StartCafe build the MetaManager, step EngineLoop at fixed frame lengths, and ready a cafe scene
 * with its ad networks set up. ServeBundles writes bundle files and their manifest into the
 * backend folder for the download tests. Shared static state is cleared or restored within the
 * tests that change it, including MasterAudio's recorded lists, PlayerPrefs, the config override
 * and the manifest file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Miraren;
using Miraren.Account;
using Miraren.AssetBundle;
using Miraren.Audio;
using Miraren.BundleVersion;
using Miraren.MetaPopup;
using Miraren.Networking.Downloader;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.UI.MetaUI;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using MasterAudio = DarkTonic.MasterAudio.MasterAudio;

namespace LogicProject.Tests
{
    public class SharedMiscTests
    {
        /// <summary>
        /// Builds an offer set with the given id and one offer per id, kept in the order passed.
        /// </summary>
        static SkySpecialOfferSetBase Set(string id, params string[] offerIds)
        {
            return new SkySpecialOfferSetBase { id = id, offers = Array.ConvertAll(offerIds, o => new SkySpecialOffer { id = o }) };
        }

        [Fact]
        public void SH_47_LookUpStoreOffers()
        {
            // Kept in a local so the lookups below can be checked for returning this same
            // instance, not an equal copy.
            SkySpecialOfferSetBase box = Set("boxes", "box1", "box2");
            SkyStoreData store = new SkyStoreData
            {
                permanentOffers = new[] { Set("perm", "p1") },
                gemOfferSets = new[] { Set("gems", "g1") },
                lootboxOfferSets = new[] { box }
            };

            Assert.Equal(SkySpecialOfferType.Lootbox, store.GetOfferTypeByOfferId("box2"));
            Assert.Equal(SkySpecialOfferType.Permanent, store.GetOfferTypeByOfferId("p1"));
            // The Paygo count of 4 is the total of the offers in all three sets (1 + 1 + 2), so
            // permanent, gem and lootbox offers are all counted under Paygo.
            Assert.Equal(4, store.GetOffersByType(SkySpecialOfferType.Paygo).Count);
            Assert.Equal(SkySpecialOfferType.Unknown, store.GetOfferTypeByOfferId("nope"));
            Assert.Same(box, store.GetOfferSetByOfferId("box1"));
            Assert.Same(box, store.GetOfferSetById("boxes"));
            Assert.Equal("g1", store.GetOfferById("g1").id);
            // An empty id matches no offer and gives null rather than the first offer found.
            Assert.Null(store.GetOfferById(""));
        }

        /// <summary>
        /// Creates a fresh MetaManager on a new GameObject and returns its sub-manager of type T.
        /// Some callers pass MetaManager itself and only need the setup.
        /// </summary>
        static T Start<T>()
        {
            new GameObject("MetaManager").AddComponent<MetaManager>();
            return MetaManager.instance.GetSubManager<T>();
        }

        /// <summary>
        /// Each frame advances 1/30 s, so 30 frames are one simulated second.
        /// </summary>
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
                // The bundles are plain files under the bundle root, so LoadAssetBundle can find
                // them on disk.
                Directory.CreateDirectory(SkyAssetBundle.BundleRootPath);
                File.WriteAllText(SkyAssetBundle.BundleRootPath + "sh16_a", "a");
                File.WriteAllText(SkyAssetBundle.BundleRootPath + "sh16_b", "b");
                UnityEngine.AssetBundle a = bundles.LoadAssetBundle("sh16_a");
                bundles.LoadAssetBundle("sh16_b");
                bundles.OnUnloadRequested("sh16_a");
                bundles.OnUnloadRequested("sh16_b");
                // Loading sh16_b again after its unload request keeps it cached, while sh16_a
                // stays idle and is dropped.
                bundles.LoadAssetBundle("sh16_b");

                // At 1/30 s a frame, 29 frames are not yet enough to drop the idle bundle; the
                // 30th frame, one full second, is.
                RunFrames(29);
                Assert.True(bundles.m_bundleCache.ContainsKey("sh16_a"));
                RunFrames(1);
                Assert.False(bundles.m_bundleCache.ContainsKey("sh16_a"));
                // The dropped bundle's object now compares equal to null, so the earlier handle is
                // no longer usable.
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
                // Here the backend URL is a local folder, so the download copies one file to the
                // bundle root.
                string url = SkyAssetBundle.BackendURLFixed + "sh16_c";
                Directory.CreateDirectory(SkyAssetBundle.BackendURLFixed);
                File.WriteAllText(url, "c");
                // Each of the four rounds downloads the bundle, marks it completed, deletes the
                // local file and then fails to load it. Four failed loads leave three entries in
                // the background queue, so the fourth failure is not requeued.
                for (int attempt = 1; attempt <= 4; attempt++)
                {
                    // The checksum is the MD5 of the file's content "c", so the download is
                    // accepted.
                    SkyFileDownloaderSubManager.instance.CheckAndDownloadFile(url, SkyAssetBundle.BundleRootPath + "sh16_c", null, Md5("c"), null);
                    Assert.Equal(SkyFileDownloadStatus.DOWNLOADED, downloads.GetAssetBundleDownloadState("sh16_c"));
                    downloads.completedDownloads.Add(new DownloadQueueEntry { bundle = "sh16_c" });
                    File.Delete(SkyAssetBundle.BundleRootPath + "sh16_c");

                    Assert.Null(bundles.LoadAssetBundle("sh16_c"));
                }
                Assert.Equal(3, downloads.backgroundDownloadQueue.Count);
                // Only one completed entry remains, although one was added in each of the four
                // rounds.
                Assert.Single(downloads.completedDownloads);
                Assert.Equal(SkyFileDownloadStatus.DOWNLOADED, downloads.GetAssetBundleDownloadState("sh16_c"));
            });
        }

        /// <summary>
        /// Subclasses AudioController without a matching Core type, so Initialize logs the error
        /// checked after the run. That message names a Miraren.Audio type built from this class's
        /// name plus "Core".
        /// </summary>
        class CorelessController : AudioController
        {
        }

        /// <summary>
        /// Clears MasterAudio's recorded sounds and muted buses, so a test's assertions see only
        /// its own calls. One frame runs before the audio sub-view is fetched, and the tests then
        /// expect its controllers to be initialized.
        /// </summary>
        static AudioSubView StartAudio()
        {
            MasterAudio.PlayedSounds.Clear();
            MasterAudio.MutedBuses.Clear();
            Start<MetaManager>();
            RunFrames(1);
            return MetaManager.MetaView.GetSubView<AudioSubView>();
        }

        [Fact]
        public void SH_17_AudioSubViewCreatesControllersAndSwitchesListener()
        {
            string output = StartTests.Run(() =>
            {
                AudioSubView audio = StartAudio();
                // The controller list puts music first and sound effects second.
                Assert.IsType<MusicController>(audio.Controllers[0]);
                Assert.IsType<SfxController>(audio.Controllers[1]);
                Assert.All(audio.Controllers, c => Assert.True(c.IsInitialized));

                AudioListener listener = new GameObject("Camera").AddComponent<AudioListener>();
                // A registered listener disables the default one and becomes MasterAudio's
                // listener. Unregistering it enables the default again.
                audio.RegisterAudioListener(listener);
                Assert.False(audio.defaultAudioListener.enabled);
                Assert.Same(listener, MasterAudio.Listener);
                audio.UnregisterAudioListener(listener);
                Assert.True(audio.defaultAudioListener.enabled);

                new CorelessController().Initialize();
            });
            Assert.Contains("Miraren.Audio.CorelessControllerCore must be defined in the logic project", output);
        }

        [Fact]
        public void SH_18_PlayOrStopSoundEffects()
        {
            string output = StartTests.Run(() =>
            {
                SfxController sfx = StartAudio().GetController<SfxController>();
                AudioUtil.PlaySound("SFX_Click");
                // AudioUtil plays through the sound effect controller at volume 1 with no pitch
                // given.
                Assert.Equal(("SFX_Click", 1f, (float?)null), Assert.Single(MasterAudio.PlayedSounds));
                sfx.PlaySound("SFX_Rain", 0.5f);
                Assert.Equal(1f, MasterAudio.GroupVolumes["SFX_Rain"]);
                Assert.Equal("SFX_Rain", MasterAudio.PlayedSounds[1].group);
                // An empty group name plays nothing, so the count stays at 2, and logs the
                // null-name warning checked below.
                sfx.PlaySound("");
                Assert.Equal(2, MasterAudio.PlayedSounds.Count);
                AudioUtil.StopSound("SFX_Click");
                Assert.DoesNotContain("SFX_Click", MasterAudio.PlayingGroups);
            });
            Assert.Contains("Warning: [SfxControllerCore].OnPlaySound: Null soundGroupName", output);
        }

        [Fact]
        public void SH_19_SaveMusicAndSfxMuteSettings()
        {
            StartTests.Run(() =>
            {
                PlayerPrefs.DeleteAll();
                // The stored 0 makes sound effects start muted, while music, with no stored value,
                // starts unmuted.
                PlayerPrefs.SetInt("AudioSfxUnmute", 0);
                AudioSubView audio = StartAudio();
                MusicController music = audio.GetController<MusicController>();
                Assert.Contains("SFX", MasterAudio.MutedBuses);
                Assert.True(music.GetIsUnmute());

                // Muting music also mutes the Ambience bus and stores 0 under AudioMusicUnmute.
                music.SetIsUnmute(false, true);
                Assert.Contains("Ambience", MasterAudio.MutedBuses);
                Assert.Equal(0, PlayerPrefs.GetInt("AudioMusicUnmute", 1));
                // With false as the second argument, the SFX bus is unmuted, yet GetIsUnmute still
                // reports false afterwards.
                audio.GetController<SfxController>().SetIsUnmute(true, false);
                Assert.DoesNotContain("SFX", MasterAudio.MutedBuses);
                Assert.False(audio.GetController<SfxController>().GetIsUnmute());
                // Deleting the prefs again stops later tests from inheriting these mute settings.
                PlayerPrefs.DeleteAll();
            });
        }

        [Fact]
        public void SH_20_RotateMusicTracksByLoopCount()
        {
            string output = StartTests.Run(() =>
            {
                StartTests.StartGardenAfterGuides();
                // The start's playlist: the intro (5 s), Music_01 (60 s a play) 2 to 4 times, Music_02 2 to 3 times, the
                // intro again.
                List<(string song, int secs)> played = PlayMusic(440);
                Assert.Equal(new[] { "Music_01_Intro", "Music_01", "Music_02", "Music_01_Intro" }, played.Take(4).Select(run => run.song));
                Assert.Equal(5, played[0].secs);
                // Music_01 plays 60 s each time, so 2, 3 or 4 plays give 120, 180 or 240 seconds.
                Assert.Contains(played[1].secs, new[] { 120, 180, 240 });
                Assert.Contains(played[2].secs, new[] { 120, 180 });
            });
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// Runs the scene a second a frame and lists the songs the music playlist played in turn, each with its seconds.
        /// </summary>
        internal static List<(string song, int secs)> PlayMusic(int seconds)
        {
            // Samples the current song once per one-second frame, before the frame runs.
            // Back-to-back repeats of the same song merge into one run, so a song looped three
            // times shows as a single 180-second entry.
            DarkTonic.MasterAudio.PlaylistController playlist = DarkTonic.MasterAudio.PlaylistController.InstanceByName("PlaylistCtrl_Music");
            List<(string song, int secs)> played = new List<(string song, int secs)>();
            for (int i = 0; i < seconds; i++)
            {
                string song = playlist.CurrentSong.songName;
                // Run-length grouping: the song heard in the sampled sequence A, A, B becomes (A,
                // 2) then (B, 1).
                if (played.Count > 0 && played[played.Count - 1].song == song)
                {
                    played[played.Count - 1] = (song, played[played.Count - 1].secs + 1);
                }
                else
                {
                    played.Add((song, 1));
                }
                EngineLoop.RunFrame(1f);
            }
            return played;
        }

        [Fact]
        public void SH_21_VoiceBlipEveryFourthLetter()
        {
            StartTests.Run(() =>
            {
                MasterAudio.PlayedSounds.Clear();
                // Resets the voice settings before printing, so the blip count starts from a known
                // state.
                new VoiceConfig(0f, 1f, 0f, 600f).Reset();
                // Six printed characters, four of them letters, produce exactly one blip.
                foreach (string letter in new[] { "a", " ", "a", "!", "a", "a" })
                {
                    VocalisePlayerExt.OnCharacterPrinted(letter);
                }
                (string group, float volume, float? pitch) = Assert.Single(MasterAudio.PlayedSounds);
                Assert.Equal(("VoiceBlips", 1f), (group, volume));
                Assert.Equal(1.156f, pitch.Value, 3);
                GameObject variation = GameObject.Find("VoiceBlips");
                // The blip's variation carries a high-pass filter at the 600 passed to
                // VoiceConfig, and no low-pass filter.
                Assert.Equal(600f, variation.GetComponent<AudioHighPassFilter>().cutoffFrequency);
                Assert.Null(variation.GetComponent<AudioLowPassFilter>());
            });
        }

        /// <summary>
        /// Gives the lowercase hex MD5 of the text's UTF-8 bytes. This matches the checksums
        /// ServeBundles writes and those passed to CheckAndDownloadFile.
        /// </summary>
        static string Md5(string text)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        }

        /// <summary>
        /// Puts bundles (name, required, stars needed; content = name) and their manifest in the server's folder.
        /// </summary>
        static void ServeBundles(params (string bundle, bool isRequired, int starsReq)[] bundles)
        {
            Directory.CreateDirectory(SkyAssetBundle.BackendURLFixed);
            foreach ((string bundle, bool isRequired, int starsReq) in bundles)
            {
                // Each file's content is its own name, so Md5(name) is its checksum.
                File.WriteAllText(SkyAssetBundle.BackendURLFixed + bundle, bundle);
            }
            // sh15_bad is written with no checksum in the manifest, which is the case the
            // missing-checksum test relies on. Callers delete manifest.json when done.
            File.WriteAllText(SkyAssetBundle.BackendURLFixed + "manifest.json", Newtonsoft.Json.JsonConvert.SerializeObject(new SkyAssetBundleManifest
            {
                bundles = Array.ConvertAll(bundles, b => new DownloadQueueEntry { bundle = b.bundle, checksum = b.bundle == "sh15_bad" ? null : Md5(b.bundle), isRequired = b.isRequired, starsReq = b.starsReq })
            }));
        }

        [Fact]
        public void SH_15_DownloadBundlesInTheBackground()
        {
            StartTests.Run(() =>
            {
                PlayerPrefs.DeleteAll();
                ServeBundles(("sh15_req", true, 0), ("sh15_bg", false, 0), ("sh15_gated", false, 10), ("sh15_a", false, 20));
                SkyAssetBundleDownloadSubManager downloads = Start<SkyAssetBundleDownloadSubManager>();
                // sh15_req is already on disk with a matching checksum before the download
                // manager's first frame.
                SkyFileDownloaderSubManager.instance.CheckAndDownloadFile(SkyAssetBundle.BackendURLFixed + "sh15_req", SkyAssetBundle.BundleRootPath + "sh15_req", null, Md5("sh15_req"), null);
                // While the last version check demands a forced update, a frame completes nothing,
                // so downloads wait on that result.
                BundleVersionSubManager.lastCheckResult = new BundleVersionCheckResult { state = BundleVersionCheckResult.State.NeedForceUpdate };
                RunFrames(1);
                Assert.Empty(downloads.completedDownloads);
                BundleVersionSubManager.lastCheckResult = null;

                // Once the result is cleared, one frame completes the required bundle and starts
                // sh15_bg in the background.
                RunFrames(1);
                Assert.Equal("sh15_req", Assert.Single(downloads.completedDownloads).bundle);
                Assert.Equal("sh15_bg", downloads.curDownloadEntry.bundle);
                // The name is given in upper case yet matches sh15_a. The bundle moves to the
                // front of the queue with its star need set to -1.
                downloads.PrioritizeDownloadBundle("SH15_A", 5);
                Assert.Equal(("sh15_a", -1), (downloads.backgroundDownloadQueue[0].bundle, downloads.backgroundDownloadQueue[0].starsReq));

                // After four frames sh15_a, which needs 20 stars, has downloaded through its -1
                // override, while sh15_gated, needing 10, is still queued.
                RunFrames(4);
                Assert.Equal(new[] { "sh15_req", "sh15_bg", "sh15_a" }, downloads.completedDownloads.ConvertAll(e => e.bundle));
                Assert.Equal("sh15_gated", Assert.Single(downloads.backgroundDownloadQueue).bundle);
                Assert.True(File.Exists(SkyAssetBundle.BundleRootPath + "sh15_a"));
                File.Delete(SkyAssetBundle.BackendURLFixed + "manifest.json");
            });
        }

        [Fact]
        public void BundleMissingFromManifestChecksumsOffersOnlyAReload()
        {
            StartTests.Run(() =>
            {
                // A new cafe player: the dialog stays through the intro, skipped, and the first guest's clear of the
                // overlays, in front until answered.
                ServeBundles(("sh15_bad", true, 0));
                StartTests.SetGardenTestDay();
                MetaManager first = Start<MetaManager>();
                TutorialSubView tutorialView = StartTests.NewCafeScene().view.GetSubView<TutorialSubView>();
                CafeEventsTests.TapBubblesUntil(tutorialView, () => MetaManager.MetaView.GetComponentInChildren<CutscenesOverlay>() != null);
                MetaManager.MetaView.GetComponentInChildren<CutscenesOverlay>().skipButton.onClick.Invoke();
                CafeEventsTests.TapBubblesUntil(tutorialView, () => tutorialView.fullSpeechBubble.isDisplayed);
                // The bundle with no manifest checksum leads to the asset update error, whose
                // reject button is hidden, so reloading is the only answer.
                UIOverlayDialog popup = Assert.IsType<UIOverlayDialog>(UIOverlayController.instance.GetFrontOverlay());
                Assert.Equal("Error/AssetUpdateError", popup.contentText.text);
                Assert.False(popup.dialog.rejectButton.gameObject.activeSelf);

                popup.dialog.acceptButton.onClick.Invoke();
                // Accepting marks a restart. The next frame replaces the MetaManager, and the old
                // one then compares equal to null.
                Assert.True(MetaManager.isRestarting);
                RunFrames(1);
                Assert.NotSame(first, MetaManager.instance);
                Assert.True(first == null);

                // The reloaded game finds the same manifest: its dialog closed by its close, with no answer, reloads too
                // and leaves no message waiting.
                MetaManager second = MetaManager.instance;
                RunFrames(1);
                // The manifest is deleted only after the reloaded game's first frame, yet the
                // dialog still appears, so it was read within that frame.
                File.Delete(SkyAssetBundle.BackendURLFixed + "manifest.json");
                popup = Assert.IsType<UIOverlayDialog>(UIOverlayController.instance.GetFrontOverlay());
                popup.CloseButton.onClick.Invoke();
                Assert.Empty(PopupMessageManager.instance.openMessages);
                Assert.True(MetaManager.isRestarting);
                RunFrames(1);
                Assert.True(second == null);
            });
        }

        [Fact]
        public void SH_42_TapDimmedBackgroundClosesFrontOverlay()
        {
            StartTests.Run(() =>
            {
                // Override 1010 builds a tap catcher behind the front overlay; override 1006,
                // further down, builds none.
                ClientConfig.config.abTestOverride = 1010;
                Start<MetaManager>();
                RunFrames(1);
                UIOverlay back = new GameObject("Back").AddComponent<UIOverlay>();
                UIOverlay front = new GameObject("Front").AddComponent<UIOverlay>();
                back.Open();
                front.Open();
                UnityEngine.UI.Button catcher = MetaManager.MetaView.GetSubView<OverlayTapToClose>().tapCatcher.GetComponent<UnityEngine.UI.Button>();

                // A tap after 9 frames (0.3 s) is ignored. After 12 more frames (0.7 s in all), a
                // tap closes the front overlay.
                RunFrames(9);
                catcher.onClick.Invoke();
                Assert.True(front.IsOpen);
                RunFrames(12);
                catcher.onClick.Invoke();
                Assert.False(front.IsOpen);
                // An immediate second tap leaves the back overlay open, even though it is now in
                // front.
                catcher.onClick.Invoke();
                Assert.True(back.IsOpen);

                ClientConfig.config.abTestOverride = 1006;
                // Resets the engine loop before starting a new MetaManager under the other
                // override.
                EngineLoop.Reset();
                Start<MetaManager>();
                new GameObject("Other").AddComponent<UIOverlay>().Open();
                Assert.Null(MetaManager.MetaView.GetSubView<OverlayTapToClose>().tapCatcher);
                // Restored to 0 so the rest of the test and later tests run with no override.
                ClientConfig.config.abTestOverride = 0;

                // The tap reaches an overlay's own close: 1 s into an ad's bake (a player past the tutorials) the oven's screen
                // stays open, as its close refuses while the dough bakes, and the dough's taps still bring the bread out.
                EngineLoop.Reset();
                var scene = StartCafe();
                // Marks every tutorial AI controller's tutorial complete, so the cafe behaves as
                // for a player past the tutorials.
                global::Miraren.TravellersCafe.AI.TutorialAISubController.controllers.ForEach(c => scene.game.tutorialManager.SetTutorialComplete(c.GetTutorialId()));
                BakeryBakeBreadView oven = null;
                StartTests.TapDimmedBackground(() =>
                {
                    scene.view.GetDecorSlotView(global::Miraren.TravellersCafe.Template.CoreGameSettings.GetSettings().bakeryOvenDecorSlotId).selectableObj.onClick.Invoke();
                    oven = UIOverlayController.instance.GetOpenedOverlay<BakeryBakeBreadView>();
                    oven.adsButton.onClick.Invoke();
                });
                Assert.True(oven.IsOpen && oven.isBaking);
                // Taps the dough whenever its button shows, for up to 300 frames (10 s at 1/30 s),
                // until the bread is ready to collect.
                for (int i = 0; i < 300 && !oven.collectBreadButton.gameObject.activeSelf; i++)
                {
                    if (oven.tapButton.gameObject.activeSelf)
                    {
                        oven.tapButton.onClick.Invoke();
                    }
                    RunFrames(1);
                }
                Assert.True(oven.collectBreadButton.gameObject.activeSelf);
            });
        }

        [Fact]
        public void SH_46_AskThePlayerToRateTheGame()
        {
            string output = StartTests.Run(() =>
            {
                PlayerPrefs.DeleteAll();
                MetaPopupRateUsBase rateUs = Start<MetaPopupRateUsBase>();
                RunFrames(1);
                dbPlayerData player = MetaManager.instance.GetSubManager<PlayerDataSubManager>().GetDbPlayerData();
                player.playerDataManager.isBasicTutorialDone = true;
                // 99 target actions are not enough; one more, making 100, makes the prompt ready.
                MetaPopupRateUsBaseExt.OnPerformTargetAction(99);
                Assert.False(rateUs.IsReady(player));
                MetaPopupRateUsBaseExt.OnPerformTargetAction(1);
                Assert.True(rateUs.IsReady(player));

                // The dialog shows no close, and a tap on its dimmed background (in that cohort) is refused: it ends only
                // by its answer.
                ClientConfig.config.abTestOverride = (int)global::Miraren.Util.Config.ConfigUtilExt.ABModes.DimTapToClose;
                RunFrames(1);
                ClientConfig.config.abTestOverride = 0;
                UIOverlayDialog overlay = MetaManager.MetaView.GetSubView<UIOverlayDialog>();
                Assert.False(overlay.CloseButton.gameObject.activeInHierarchy);
                // A full second passes first, so the tap comes after the early-tap delay seen in
                // SH_42, and the refusal is due to the dialog itself.
                EngineLoop.RunFrame(1f);
                MetaManager.MetaView.GetSubView<OverlayTapToClose>().tapCatcher.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                Assert.True(overlay.IsOpen);
                overlay.dialog.rejectButton.onClick.Invoke();
                RunFrames(1);
                // Declining ends the prompt's coroutine and raises the next threshold to 200
                // actions.
                Assert.Null(rateUs.executingCoroutine);
                Assert.Equal(200, rateUs.GetTargetActions());

                // The rating link is read from the A/B test data, and accepting opens it. That
                // call is checked in the output below.
                ABTestManager.instance.GetData().rateLinkAndroid = "market://details?id=rate.test";
                MetaPopupRateUsBaseExt.OnPerformTargetAction(200);
                RunFrames(1);
                overlay.dialog.acceptButton.onClick.Invoke();
                Assert.True(MetaPopupRateUsBaseExt.GetIsRated());
                PlayerPrefs.DeleteAll();
            });
            Assert.Contains("Application.OpenURL: market://details?id=rate.test", output);
        }

        [Fact]
        public void RateUsAsksStartOverAfterAnAppUpdate()
        {
            StartTests.Run(() =>
            {
                PlayerPrefs.DeleteAll();
                MetaPopupRateUsBase rateUs = Start<MetaPopupRateUsBase>();
                RunFrames(1);
                MetaManager.instance.GetSubManager<PlayerDataSubManager>().GetDbPlayerData().playerDataManager.isBasicTutorialDone = true;
                // A stored version that differs from the app's, with 3 earlier asks recorded.
                PlayerPrefs.SetString("TC_RATE_US_VER", "previous-version");
                PlayerPrefs.SetInt("TC_RATE_US_ASKED", 3);
                MetaPopupRateUsBaseExt.OnPerformTargetAction(100);
                UIOverlayDialog overlay = null;
                // Steps up to 100 frames until the prompt's dialog exists and is open.
                for (int frame = 0; frame < 100 && (overlay == null || !overlay.IsOpen); frame++)
                {
                    RunFrames(1);
                    overlay = MetaManager.MetaView.GetSubView<UIOverlayDialog>();
                }
                overlay.dialog.rejectButton.onClick.Invoke();
                // A count of 1 rather than 4 shows the 3 asks from the old version were not
                // carried over.
                Assert.Equal(1, MetaPopupRateUsBaseExt.GetNumTimesAsked());
                Assert.Equal(200, rateUs.GetTargetActions());
                PlayerPrefs.DeleteAll();
            });
        }

        [Fact]
        public void SH_43_SpeechDialogMessageSequence()
        {
            StartTests.Run(() =>
            {
                Start<MetaManager>();
                UISpeechDialog dialog = new GameObject("Speech").AddComponent<UISpeechDialog>();
                // The first message fills its {0} from the parameter. The plain string "Bye"
                // becomes a second message.
                dialog.Show(new StringParamLoc[] { new StringParamLoc("Hello {0}", "Bee"), "Bye" });
                Assert.Equal("Hello Bee", dialog.dialogText.text);
                Assert.True(dialog.IsDisplayed && dialog.widget.IsDisplayed);

                dialog.nextButton.onClick.Invoke();
                RunFrames(1);
                Assert.Equal("Bye", dialog.dialogText.text);
                // Disabling interaction sets the next button's state to DISABLED.
                dialog.SetIsInteractable(false);
                Assert.Equal(ButtonState.DISABLED, dialog.nextButton.buttonState);

                // The click event is invoked directly, and two frames later the dialog and its
                // widget are hidden and its display coroutine is cleared.
                dialog.nextButton.onClick.Invoke();
                RunFrames(2);
                Assert.False(dialog.IsDisplayed || dialog.widget.IsDisplayed);
                Assert.Null(dialog.DisplayCoroutine);
            });
        }
        /// <summary>
        /// Starts the ads sub-manager with IronSource and every AppLovin ad set to the given
        /// no-fill state, then runs three frames. It then builds the cafe, clears the current
        /// tutorial and marks the last basic tutorial complete.
        /// </summary>
        static global::Miraren.TravellersCafe.Core.CoreGameScene StartCafe(bool isAdNoFill = false)
        {
            global::Miraren.Ads.SkyAdsSubManager ads = Start<global::Miraren.Ads.SkyAdsSubManager>();
            IronSource.Agent.NoFill = isAdNoFill;
            ((global::Miraren.Ads.SkyAdsApplovinSubWorker)ads.GetSubWorkerByType(typeof(global::Miraren.Ads.SkyAdsApplovinSubWorker))).skyAppLovinAds.ForEach(ad => ad.isNoFill = isAdNoFill);
            RunFrames(3);
            var scene = StartTests.StartBuiltCafe();
            scene.game.tutorialManager.SetCurTutorial("None");
            scene.game.tutorialManager.SetTutorialComplete(global::Miraren.TravellersCafe.Template.CoreGameSettings.GetSettings().lastBasicTutorialId);
            return scene;
        }

        /// <summary>
        /// The chest info's icon (the resource display its anchor places) and count show the reward.
        /// </summary>
        internal static UIResourceInfoIcon AssertShowsReward(UIChestInfo info, LootData.Chest reward)
        {
            // Compares the displayed chest's type and its count, with the reward's drop count
            // rounded to a long. It returns the icon so callers can check its sprite.
            UIResource display = info.GetChestInfoUI<UIChestInfoIcon>().anchorLoot.GetChild<UIResource>();
            Assert.Equal(reward.specType, display.Chest.specType);
            Assert.Equal(reward.dropCount.RoundToLong(), info.GetChestInfoUI<UIChestInfoCount>().countText.Value);
            return display.info.Find<UIResourceInfoIcon>();
        }

        [Fact]
        public void SH_44_ChestInfoShowsTimersHidesSingleCountsAndOpensGuestInfoResourceTooltipsAndDecorInfo()
        {
            StartTests.Run(() =>
            {
                var scene = StartCafe();
                // The lodge's map, dug by its auto dig panel's tap, offers to claim all: each reward shows its icon and count.
                scene.game.ModifyResourceCount(global::Miraren.TravellersCafe.SpecType.Cookie, 10);
                scene.game.ModifyResourceCount(global::Miraren.TravellersCafe.SpecType.SPADE, 3);
                RunFrames(1);
                // The lodge is tapped with a pointer down then up, and five frames let its
                // treasure hunt overlay open.
                var lodge = scene.view.GetDecorSlotView(global::Miraren.TravellersCafe.Template.CoreGameSettings.GetSettings().campLodgeDecorSlotId).selectableObj;
                lodge.OnPointerDown();
                lodge.OnPointerUp();
                RunFrames(5);
                UIOverlayController.instance.GetOpenedOverlay<TreasureHuntOverlay>().autoDigPanel.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                CafeProgressionTests.TapScreenUntil(() => UIOverlayController.instance.GetFrontOverlay() is TreasureHuntClaimAllDialog);
                var unclaimed = scene.game.treasureHuntManager.treasureHuntMap.digSpots.Where(spot => !spot.isClaimed).ToList();
                List<UIChestInfo> rewards = UIOverlayController.instance.GetOpenedOverlay<TreasureHuntClaimAllDialog>().itemChestPool.GetActiveObjects<UIChestInfo>();
                Assert.Equal(unclaimed.Count, rewards.Count);
                // Rewards are matched to the unclaimed dig spots by position, so both lists must
                // keep the same order.
                Assert.All(rewards, reward => AssertShowsReward(reward, unclaimed[rewards.IndexOf(reward)].digResult.reward));

                // An offer's tap in the store opens its buy-confirm dialog, whose item info shows the acorns bought.
                SkySpecialOfferView cell = CafeStoreHudTests.OpenStoreAtOffer(scene, global::Miraren.TravellersCafe.SkySpecialOfferType.IAP, "AcornsForTips2");
                cell.button.onClick.Invoke();
                RunFrames(1);
                UIChestInfo info = UIOverlayController.instance.GetOpenedOverlay<StoreBuyConfirmDialog>().offerItemInfoPool.GetActiveObject<UIChestInfo>(0);
                Assert.Equal("Icon_Acorn", AssertShowsReward(info, cell.Offer.buy[0]).rndr.sprite.spriteName);
                UIChestInfoCount count = info.GetChestInfoUI<UIChestInfoCount>();
                UIChestInfoTooltip tooltip = info.GetChestInfoUI<UIChestInfoTooltip>();
                // With hideOnSingleCount set, a count of 1 hides the count panel while larger
                // values keep it shown.
                count.hideOnSingleCount = true;

                info.SetChest(scene.game, scene.view, new LootData.Chest(global::Miraren.TravellersCafe.SpecType.Timer_UseBuy, 3700));
                // A timer of 3700 seconds is 1 h, 1 min and 40 s, shown as 01:01:40 after the
                // timer sprite.
                Assert.Equal(global::Miraren.Util.TextUtil.TextSprites.Timer + "01:01:40", count.countText.OverrideFormat);
                Assert.True(count.panelContainer.activeSelf);
                info.SetChest(scene.game, scene.view, new LootData.Chest(global::Miraren.TravellersCafe.SpecType.ACORN, 1));
                Assert.False(count.panelContainer.activeSelf);

                info.SetChest(scene.game, scene.view, new LootData.Chest(global::Miraren.TravellersCafe.SpecType.Cus_Guest, 1, "Rabbit01GuestUnitData"));
                // A guest chest's tooltip tap opens the guest's info view.
                tooltip.button.onClick.Invoke();
                Assert.NotNull(UIOverlayController.instance.GetOpenedOverlay<global::Miraren.TravellersCafe.View.GuestInfoView>());

                // A resource's tap shows its tooltip on the cafe's tooltip layer; a decor's opens its info.
                info.SetChest(scene.game, scene.view, new LootData.Chest(global::Miraren.TravellersCafe.SpecType.ACORN, 5));
                tooltip.button.onClick.Invoke();
                Assert.NotNull(scene.view.GetSubView<TooltipSubView>().CurTooltip);
                info.SetChest(scene.game, scene.view, new LootData.Chest(global::Miraren.TravellersCafe.SpecType.Decor, 1, "CafeTable1Decor"));
                tooltip.button.onClick.Invoke();
                Assert.Equal("CafeTable1Decor", UIOverlayController.instance.GetFrontOverlay().GetComponent<global::Miraren.TravellersCafe.View.DecorInfo>().DecorTemplateId);
            });
        }

        [Fact]
        public void SH_45_AdCostUsesTicketsThenAdsAndIapShowsRegionUnavailable()
        {
            StartTests.Run(() =>
            {
                // No network has an ad to show.
                var scene = StartCafe(true);
                // Tickets are granted as skip-ad tickets and the widgets count them as W_Aticket: one resource.
                scene.game.GrantLoot(LootData.Chest.ChestAdSkipTix(2));
                // The oven's tap opens its bake view, whose ad cost spends a ticket.
                var oven = scene.view.GetDecorSlotView(global::Miraren.TravellersCafe.Template.CoreGameSettings.GetSettings().bakeryOvenDecorSlotId).selectableObj;
                oven.onClick.Invoke();
                UIResourceInfo cost = UIOverlayController.instance.GetOpenedOverlay<BakeryBakeBreadView>().uiAdsCost.info;
                // With tickets held, the ad button is enabled and offers a ticket in place of an
                // ad.
                Assert.Equal(ButtonState.Enabled, cost.Find<UIResourceInfoAds>().watchAdButton.buttonState);
                Assert.Equal(I2.Loc.ScriptLocalization.Common.UseTicket, cost.Find<UIResourceInfoCount>().countText.OverrideFormat);
                Assert.Equal("Icon_SkipAdsTicket", cost.Find<UIResourceInfoIcon>().rndr.sprite.spriteName);

                // Without tickets, shown again, it waits for an ad.
                scene.game.ModifyResourceCount(global::Miraren.TravellersCafe.SpecType.SKIP_AD_TICKET, -2);
                // The view is closed and reopened so its cost is rebuilt from the new ticket
                // count.
                UIOverlayController.instance.GetOpenedOverlay<BakeryBakeBreadView>().closeButton.onClick.Invoke();
                RunFrames(1);
                oven.onClick.Invoke();
                cost = UIOverlayController.instance.GetOpenedOverlay<BakeryBakeBreadView>().uiAdsCost.info;
                // No fill is cleared only after the reopened view has read the ad state.
                IronSource.Agent.NoFill = false;
                // With no tickets and no ad to show, the button is disabled and waits for an ad.
                Assert.Equal(ButtonState.Disabled, cost.Find<UIResourceInfoAds>().watchAdButton.buttonState);
                Assert.Equal(I2.Loc.ScriptLocalization.Common.WatchAd, cost.Find<UIResourceInfoCount>().countText.OverrideFormat);

                // The store's cost buttons: a gem cost shows the gems' icon and count, a real-money one (no pricing here) its label.
                cost = CafeStoreHudTests.OpenStoreAtOffer(scene, global::Miraren.TravellersCafe.SkySpecialOfferType.IAP, "AcornsForTips2").uiCost.info;
                Assert.Equal("Icon_Gem", cost.Find<UIResourceInfoIcon>().rndr.sprite.spriteName);
                Assert.Equal(10, cost.Find<UIResourceInfoCount>().countText.Value);
                cost = CafeStoreHudTests.TapStoreTab(global::Miraren.TravellersCafe.SkySpecialOfferType.Permanent, "PermanentOvenSpace").uiCost.info;
                // The permanent offer's real-money cost has no pricing here, so its count text
                // shows the region-unavailable label.
                Assert.Equal(I2.Loc.ScriptLocalization.IAP.RegionUnavailable, cost.Find<UIResourceInfoCount>().countText.OverrideFormat);
            });
        }
    }
}
