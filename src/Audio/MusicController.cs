using System.Collections.Generic;

namespace Miraren.Audio
{
    public class MusicController : AudioController
    {
        /// <summary>
        /// How many times each song has played in a row, by song name.
        /// </summary>
        public Dictionary<string, int> loopTimes = new Dictionary<string, int>();

        public bool GetIsUnmute() => MusicControllerCore.GetIsUnmute(this);

        public void SetIsUnmute(bool isUnmute, bool isSetPrefs = true) => MusicControllerCore.SetIsUnmute(this, isUnmute, isSetPrefs);

        public void OnSongEnded(string songName) => MusicControllerCore.OnSongEnded(this, songName);

        public void OnSongLooped(string songName) => MusicControllerCore.OnSongLooped(this, songName);
    }
}
