/*
 * Sets up the audio sub-view and tracks which listener MasterAudio follows. OnInitialize creates
 * and initializes the music and SFX controllers, then instantiates the bundled sound group prefabs
 * under the sub-view. Registering a listener switches off the default listener, and unregistering
 * that same listener turns the default back on.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

namespace Miraren.Audio
{
	public static class AudioSubViewController
	{
		public static void OnInitialize(AudioSubView audioSubView)
		{
			SkyDebug.Log("[AudioSubViewController].OnInitialize start");
			
			audioSubView.Controllers = new AudioController[]
			{
				new MusicController(),
				new SfxController()
			};
			SkyDebug.Log("[AudioSubViewController].OnInitialize Created Controllers");
			
			foreach (AudioController controller in audioSubView.Controllers)
			{
				controller?.Initialize();
			}
			SkyDebug.Log("[AudioSubViewController].OnInitialize Initialized");

			foreach (SkyAssetPrefab item in audioSubView.bundleSoundGroupPrefabs)
			{
				SkyDebug.Log("[AudioSubViewController].OnInitialize Prefab: " + item.prefabBundleName + ":" + item.prefabAssetName);
				// Passing false to SetParent keeps the prefab's local position, rotation and scale
				// rather than its world values.
				item.Instantiate<DynamicSoundGroupCreator>().transform.SetParent(audioSubView.transform, false);
				SkyDebug.Log("[AudioSubViewController].OnInitialize Done: " + item.prefabBundleName + ":" + item.prefabAssetName);
			}
		}
		
		public static void RegisterAudioListener(AudioSubView audioSubView, AudioListener audioListener)
		{
			// Registering the current listener again does nothing.
			if (audioListener != audioSubView.CurrentAudioListener)
			{
				audioSubView.CurrentAudioListener = audioListener;
				
				audioSubView.defaultAudioListener.enabled = false;
				MasterAudio.AudioListenerChanged(audioListener);
			}
		}
		
		public static void UnregisterAudioListener(AudioSubView audioSubView, AudioListener audioListener)
		{
			// Only the currently registered listener can restore the default; unregistering any
			// other listener is ignored.
			if (audioListener == audioSubView.CurrentAudioListener)
			{
				audioSubView.CurrentAudioListener = null;
				
				audioSubView.defaultAudioListener.enabled = true;
				MasterAudio.AudioListenerChanged(audioSubView.defaultAudioListener);
			}
		}
	}
}
