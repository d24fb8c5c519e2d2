namespace Miraren.TravellersCafe.Audio
{
    /// <summary>
    /// Names of the cafe's sound groups, as AudioTrigger.PlaySound takes them.
    /// </summary>
    public static class SoundId
    {
        public const string SFX_ItemPickUp = "SFX_ItemPickUp";
    }
}
