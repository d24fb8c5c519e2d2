namespace Miraren.Audio
{
    /// <summary>
    /// The vocalise blips a text typer plays as it prints (VocalisePlayerExt).
    /// </summary>
    public static class VocalisePlayer
    {
        public static void OnCharacterPrinted(string character) => VocalisePlayerExt.OnCharacterPrinted(character);
    }
}
