// Stand-in for the Unity engine (UnityEngine): the legacy Animation component, which remembers the clip it was last asked to play and plays nothing.
namespace UnityEngine
{
    public sealed class Animation : Behaviour
    {
        /// <summary>The clip last played (null for the default clip), and how many plays were asked for.</summary>
        public string lastPlayedClip { get; private set; }
        public int playCount { get; private set; }

        public bool Play()
        {
            lastPlayedClip = null;
            playCount++;
            return true;
        }

        public bool Play(string animation)
        {
            lastPlayedClip = animation;
            playCount++;
            return true;
        }
    }
}
