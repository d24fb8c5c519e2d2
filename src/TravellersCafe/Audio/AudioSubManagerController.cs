/*
 * Sets up the audio sub-manager's controllers and decides which AudioListener MasterAudio follows.
 * OnInit finds a fallback listener on the object tagged AudioController, then creates and
 * initializes the music and SFX controllers. Registering a listener disables the fallback.
 * Unregistering the current listener re-enables the fallback and points MasterAudio back at it.
 */
using Miraren;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using UnityEngine;
using DarkTonic.MasterAudio;

namespace Miraren.TravellersCafe.Audio {
	public static class AudioSubManagerController {
		public static void OnInit(
			AudioSubManager subManager,
			MetaManager metaManager,
			dbPlayerData dbPlayerData
		) {

			// Keeps a fallback listener that is already set, so repeated init does not search the
			// scene again.
			if (subManager.defaultAudioListener == null) {
				var MasterAudioHolder = GameObject.FindGameObjectWithTag("AudioController");
				if (MasterAudioHolder != null) {
					subManager.defaultAudioListener = MasterAudioHolder.GetComponent<AudioListener>();
				}
			}
			subManager.controllers = new AudioController[] {
				new MusicController(),
				new SfxController(),
			};
			foreach (var c in subManager.controllers) {
				c?.Initialize();
			}
		}

		public static void RegisterAudioListener(AudioSubManager subManager, AudioListener audioListener) {
			// Registering the listener that is already current does nothing.
			if (audioListener != subManager.currentAudioListener) {
				subManager.currentAudioListener = audioListener;
				if (subManager.defaultAudioListener != null) subManager.defaultAudioListener.enabled = false;
				MasterAudio.AudioListenerChanged(audioListener);
			}
		}

		public static void UnregisterAudioListener(AudioSubManager subManager, AudioListener audioListener) {
			// Unregistering any listener other than the current one is ignored, so a listener that
			// was already replaced cannot bring back the fallback.
			if (audioListener == subManager.currentAudioListener) {
				subManager.currentAudioListener = null;
				if (subManager.defaultAudioListener != null) subManager.defaultAudioListener.enabled = true;
				MasterAudio.AudioListenerChanged(subManager.defaultAudioListener);
			}
		}
	}
}
