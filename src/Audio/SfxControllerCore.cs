/*
 * Mutes, plays and stops SFX sound groups through MasterAudio, with the SFX mute flag saved in
 * PlayerPrefs.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

namespace Miraren.Audio;

public class SfxControllerCore : AudioControllerCore
{
    const string KEY_SFX_UNMUTE = "AudioSfxUnmute";
	const string BUS_SFX = "SFX";

    public static bool GetIsUnmute(SfxController ctrl)
	{
		// Defaults to 1, so effects are on when nothing has been saved.
		return PlayerPrefs.GetInt(KEY_SFX_UNMUTE, 1) == 1;
	}
    
	/// <summary>
	/// Only the SFX bus is touched; passing isSetPrefs as false changes the bus without saving the
	/// choice.
	/// </summary>
	public static void SetIsUnmute(SfxController ctrl, bool isUnmute, bool isSetPrefs)
	{
		if(isUnmute)
		{
			MasterAudio.UnmuteBus(BUS_SFX);
		}
		else
		{
			MasterAudio.MuteBus(BUS_SFX);
		}

        if(isSetPrefs)
            PlayerPrefs.SetInt(KEY_SFX_UNMUTE, isUnmute ? 1 : 0);
	}

    /// <summary>
    /// Null or empty names are logged and ignored. Before initialization, the call does nothing. A
    /// positive fadeTime starts the sound with the group silent and fades the group's volume to 1.
    /// </summary>
    public static void OnPlaySound(SfxController ctrl, string soundGroupName, float fadeTime)
    {
        if (string.IsNullOrEmpty(soundGroupName))
        {
            SkyDebug.LogWarning("[SfxControllerCore].OnPlaySound: Null soundGroupName");
            return;
        }

        if (ctrl.IsInitialized)
        {
			if (fadeTime > 0)
			{
				MasterAudio.FadeSoundGroupToVolume(soundGroupName, 0, 0);
				MasterAudio.PlaySound(soundGroupName);
				MasterAudio.FadeSoundGroupToVolume(soundGroupName, 1, fadeTime);
			}
			else
			{
				MasterAudio.PlaySound(soundGroupName);
			}
        }
    }

    /// <summary>
    /// Same guards as OnPlaySound; a positive fadeTime fades out every playing instance of the
    /// group over that time, otherwise they all stop at once.
    /// </summary>
    public static void OnStopSound(SfxController ctrl, string soundGroupName, float fadeTime)
    {
        if (string.IsNullOrEmpty(soundGroupName))
        {
            SkyDebug.LogWarning("[SfxControllerCore].OnPlaySound: Null soundGroupName");
            return;
        }
            
        // As with playing, a controller that is not initialized ignores the request.
        if (ctrl.IsInitialized)
        {
	        if (fadeTime > 0)
	        {
		        MasterAudio.FadeOutAllOfSound(soundGroupName, fadeTime);
	        }
	        else
	        {
		        MasterAudio.StopAllOfSound(soundGroupName);
	        }
        }
    }
}
