namespace Miraren.Consent
{
    /// <summary>
    /// The player's consent answers: the age gate and whether the iOS tracking prompt was shown.
    /// </summary>
    public static class SkyConsentManager
    {
        public static bool isPlayerAgeMinor;
        public static bool isATTAsked;

        public static bool IsPlayerAgeMinor()
        {
            return isPlayerAgeMinor;
        }

        public static bool IsATTAsked()
        {
            return isATTAsked;
        }
    }
}
