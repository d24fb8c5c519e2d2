namespace Miraren.AdorableGarden
{
    /// <summary>
    /// A countdown of durationSec, set to end at a server time. It is measured either by ticks
    /// (TickDown) or against the player's active seconds played, counted from the first time it
    /// is measured that way.
    /// </summary>
    public class IdleTimer
    {
        public long endTimeUtc;
        public float durationSec;
        public float secLeft;
        public double startActiveSec = -1.0;

        public static IdleTimer Create(long endTimeUtc, float durationSec)
        {
            return new IdleTimer { endTimeUtc = endTimeUtc, durationSec = durationSec, secLeft = durationSec };
        }

        /// <summary>
        /// A timer with nothing left.
        /// </summary>
        public static IdleTimer CreateEmpty()
        {
            return new IdleTimer();
        }

        public float GetSecLeft()
        {
            return secLeft;
        }

        public void TickDown(float deltaTime)
        {
            secLeft -= deltaTime;
        }

        public float GetSecLeftWithActiveSecPlayed(double activeSecPlayed)
        {
            if (startActiveSec < 0.0)
            {
                startActiveSec = activeSecPlayed;
            }
            return durationSec - (float)(activeSecPlayed - startActiveSec);
        }
    }
}
