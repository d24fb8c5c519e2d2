namespace Miraren.Audio
{
    /// <summary>
    /// A speaker's voice for dialogue blips: pitch shift, volume, and low/high-pass cutoffs (0 = off).
    /// </summary>
    public struct VoiceConfig
    {
        public static readonly VoiceConfig Default = new VoiceConfig(0f, 1f, 0f, 0f);

        public float pitchOffset;
        public float volume;
        public float lowPassCutoff;
        public float highPassCutoff;

        public VoiceConfig(float pitchOffset, float volume, float lowPassCutoff, float highPassCutoff)
        {
            this.pitchOffset = pitchOffset;
            this.volume = volume;
            this.lowPassCutoff = lowPassCutoff;
            this.highPassCutoff = highPassCutoff;
        }

        /// <summary>
        /// Makes this the voice of the text printed next, counting letters from zero.
        /// </summary>
        public void Reset() => VocalisePlayerExt.Reset(this);
    }
}
