/*
 * Logic core for sound effects. The SFX bus mute state is kept in PlayerPrefs, and play and stop
 * requests go to MasterAudio by sound group name. Empty names are logged and dropped, and requests
 * made before the controller reports it is initialized are ignored.
 */
using UnityEngine;
using Miraren;

using DarkTonic.MasterAudio;

namespace Miraren.TravellersCafe.Audio
{
    public class SfxControllerCore : AudioControllerCore
    {
        const string KEY_SFX_UNMUTE = "AudioSfxUnmute";
        const string BUS_SFX        = "SFX";

        /// <summary>
        /// ctrl is unused. A missing preference defaults to 1, which means unmuted.
        /// </summary>
        public static bool GetIsUnmute(SfxController ctrl) {
            return PlayerPrefs.GetInt(KEY_SFX_UNMUTE, 1) == 1;
        }

        /// <summary>
        /// isSetPrefs false mutes or unmutes the bus without changing the stored preference.
        /// </summary>
        public static void SetIsUnmute(SfxController ctrl, bool isUnmute, bool isSetPrefs)
        {
            if (isUnmute)
                MasterAudio.UnmuteBus(BUS_SFX, true);
            else
                MasterAudio.MuteBus(BUS_SFX);

            if (isSetPrefs)
                PlayerPrefs.SetInt(KEY_SFX_UNMUTE, isUnmute ? 1 : 0);
        }

        public static void OnPlaySound(
            SfxController ctrl, 
            string soundGroupName, 
            float fadeTime
        ) {
            if (string.IsNullOrEmpty(soundGroupName))
            {
                SkyDebug.LogWarning("[SfxControllerCore].OnPlaySound: Null soundGroupName");
                return;
            }

            if (ctrl.IsInitialized)
            {
                // A positive fadeTime starts the sound with the group silent and fades the group up
                // to full volume.
                if (fadeTime > 0)
                {
                    // A fade of zero duration sets the group volume to 0 before playback, so the
                    // sound starts silent.
                    MasterAudio.FadeSoundGroupToVolume(soundGroupName, 0, 0);
                    MasterAudio.PlaySound(soundGroupName);
                    MasterAudio.FadeSoundGroupToVolume(soundGroupName, 1, fadeTime);
                }
                else
                    MasterAudio.PlaySound(soundGroupName);
            }
        }

        public static void OnStopSound(
            SfxController ctrl, 
            string soundGroupName, float fadeTime
        ) {
            if (string.IsNullOrEmpty(soundGroupName))
            {
                SkyDebug.LogWarning("[SfxControllerCore].OnPlaySound: Null soundGroupName");
                return;
            }

            if (ctrl.IsInitialized)
            {
                // A positive fadeTime fades out every playing instance of the group over that many
                // seconds. Otherwise all instances stop at once.
                if (fadeTime > 0)
                    MasterAudio.FadeOutAllOfSound(soundGroupName, fadeTime);
                else
                    MasterAudio.StopAllOfSound(soundGroupName);
            }
        }
    }
}
