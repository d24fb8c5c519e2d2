/*
 * Backs the settings screen. Initialize fills the player id, the audio and vibration toggles and a
 * version label, hiding sections whose data is not ready. Toggle handlers write music and sfx mute
 * state straight to the audio controllers. Vibration goes out as a view event. Other buttons copy
 * the id, open web pages, or create overlay views for language and legal settings.
 */
using I2.Loc;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Audio;
using Miraren.BundleVersion;
using Miraren.UI;
using Miraren.View;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    public static class UISettingsViewExt
    {
        public static void Initialize(GardenGame game, GardenGameView gameView, UISettingsView settingsView)
        {
            if (settingsView.playerIdPanel != null)
            {
                // The id panel is shown only when the player data sub-manager exists and reports
                // it is initialized; otherwise it is hidden.
                bool isPlayerDataInit = MetaManager.instance.GetSubManager<Account.PlayerDataSubManager>()?.IsInit() ?? false;
                if (isPlayerDataInit)
                {
                    settingsView.playerIdPanel.SetActive(true);
                    string playerId = GetPlayerId();
                    settingsView.playerIdText.SetText(playerId);
                }
                else
                {
                    settingsView.playerIdPanel.SetActive(false);
                }
            }

            var audioView = MetaManager.MetaView.GetSubView<AudioSubView>();
            // Both audio toggles are hidden while the audio sub-view is missing or not
            // initialized.
            if (audioView?.IsInitialized ?? false)
            {
                // Setup music toggle
                var musicVolume = audioView.GetController<MusicController>();
                bool isMusicUnmute = musicVolume.GetIsUnmute();
                if (settingsView.toggleMusic != null)
                {
                    settingsView.toggleMusic.gameObject.SetActive(true);
                    // The toggle shows the unmuted state, so on means sound plays.
                    settingsView.toggleMusic.isOn = isMusicUnmute;
                }

                // Setup sfx toggle
                var sfxVolume = audioView.GetController<SfxController>();
                bool isSfxUnmute = sfxVolume.GetIsUnmute();
                if (settingsView.toggleSfx != null)
                {
                    settingsView.toggleSfx.gameObject.SetActive(true);
                    settingsView.toggleSfx.isOn = isSfxUnmute;
                }
            }
            else
            {
                if (settingsView.toggleMusic != null)
                {
                    settingsView.toggleMusic.gameObject.SetActive(false);
                }

                if (settingsView.toggleSfx != null)
                {
                    settingsView.toggleSfx.gameObject.SetActive(false);
                }
            }

            if (settingsView.toggleVibrate != null)
            {
                // Vibration defaults to on when there is no settings manager.
                bool isVibrate = game.settingsManager?.isVibrate ?? true;
                settingsView.toggleVibrate.isOn = isVibrate;
            }

            // Display bundle version and env
            string ver = MetaManager.instance?.GetSubManager<BundleVersionSubManager>()?.GetBundleVersion();
            string env = MetaManager.instance?.GetSubManager<BundleVersionSubManager>()?.GetEnv();
            // The label reads env(version); a missing env gives just (version), and a null version
            // leaves empty parentheses.
            string text = string.IsNullOrEmpty(env) ? string.Empty : env;
            text = text + "(" + ver + ")";
            settingsView.versionText.SetText(text);
        }

        public static void OnPlayerIdButtonClick(GardenGame game, GardenGameView gameView, UISettingsView settingsView)
        {
            // An empty or missing id skips the copy and the notice.
            string playerId = GetPlayerId();
            if (!string.IsNullOrEmpty(playerId))
            {
                UISettingsView.GUIUtilityCopyClipboard(playerId);
                SkyDebug.Log("[UISettingsViewExt].OnPlayerIdButtonClick Copied: " + playerId);
                // A short system text confirms the copy.
                MetaManager.instance.view.GetSubView<SystemTextSubView>().ShowSystemText(ScriptLocalization.Common.CopiedToClipboard);
            }
        }

        public static void OnToggleMusicValueChanged(GardenGame game, GardenGameView gameView, UISettingsView settingsView, bool isOn)
        {
            var audioView = MetaManager.MetaView.GetSubView<AudioSubView>();
            // Returns early until audio is initialized, so the toggle then changes nothing.
            if (!audioView.IsInitialized) return;
            var music = audioView.GetController<MusicController>();
            bool isMusicUnmute = music.GetIsUnmute();
            // The toggle's on state maps directly to unmuted.
            music.SetIsUnmute(isOn);
        }

        public static void OnToggleSfxValueChanged(GardenGame game, GardenGameView gameView, UISettingsView settingsView, bool isOn)
        {
            var audioView = MetaManager.MetaView.GetSubView<AudioSubView>();
            if (!audioView.IsInitialized) return;
            var sfx = audioView.GetController<SfxController>();
            bool isSfxUnmute = sfx.GetIsUnmute();
            sfx.SetIsUnmute(isOn);
        }

        public static void OnToggleVibrationChanged(GardenGame game, GardenGameView gameView, UISettingsView settingsView, bool isOn)
        {
            // Vibration is not set here; the change goes out as a view event carrying the new
            // state.
            gameView.ViewEventVibrationChanged?.Invoke(EventDataPool.instance.GetViewEventVibrationChangedData(isOn));
        }

        public static void OnRedditButtonClick(GardenGame game, GardenGameView gameView, UISettingsView settingsView)
        {
            // Opens the game's community page in the system browser.
            Application.OpenURL("https://www.reddit.com/r/AdorableGarden/");
        }

        public static void OnLanguageButtonClick(GardenGame game, GardenGameView gameView, UISettingsView settingsView)
        {
            // The language view is opened without an Initialize call, unlike the legal view below.
            var assetRef = new SkyAssetPrefab(AssetLoadType.Bundled, "localization/prefabs", "LanguageSelectView");
            var uiOverlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            var languageView = uiOverlaySubView.Create<Localize.UILanguageSelectView>(assetRef);
            uiOverlaySubView.Open(languageView);
        }

        public static void OnSupportButtonClick(GardenGame game, GardenGameView gameView, UISettingsView settingsView)
        {
            // Opens the support site in the system browser.
            Application.OpenURL("https://help.studio.example/");
        }

        public static void OnLegalButtonClick(GardenGame game, GardenGameView gameView, UISettingsView settingsView)
        {
            // Loads the legal view from the bundled settings prefabs and initializes it before
            // opening.
            var assetRef = new SkyAssetPrefab(AssetLoadType.Bundled, "bundled/meta/settings/prefabs", "UILegalView");
            var uiOverlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            var legalDialog = uiOverlaySubView.Create<UILegalView>(assetRef);
            legalDialog.Initialize(game, gameView);
            uiOverlaySubView.Open(legalDialog);
        }

        /// <summary>
        /// Returns null when there is no database player record.
        /// </summary>
        private static string GetPlayerId() => MetaManager.instance.GetSubManager<Account.PlayerDataSubManager>().GetDbPlayer()?.pid;
    }
}
