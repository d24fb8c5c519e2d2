/*
 * Plays short voice blips while text prints, using the config passed to Reset. Reset sets the
 * config and restarts the letter count, and OnCharacterPrinted reads that config, so Reset must
 * run before it.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

namespace Miraren.Audio;

/// <summary>
/// Per-character vocalise blip playback. Plays on every Nth printed letter, stop-then-play, per-character pitch;
/// optional low/high-pass on the instantiated variation when cutoffs &gt; 0.
/// </summary>
public static class VocalisePlayerExt
{
    private const string SOUND_GROUP = "VoiceBlips";
    private const int PLAY_EVERY_N = 4;

    private static int charCounter_;
    private static VoiceConfig voiceConfig_;

    public static void Reset(VoiceConfig voiceConfig)
    {
        charCounter_ = 0;
        voiceConfig_ = voiceConfig;
    }

    public static void OnCharacterPrinted(string character)
    {
        if (string.IsNullOrEmpty(character))
            return;

        // Only the first character of the string is checked; whitespace and punctuation return
        // without advancing the count.
        char ch = character[0];
        if (char.IsWhiteSpace(ch) || char.IsPunctuation(ch))
            return;

        charCounter_++;
        // With PLAY_EVERY_N at 4, the 4th, 8th and 12th counted letters play.
        if (charCounter_ % PLAY_EVERY_N != 0)
            return;

        // Deterministic per-character offset mapping into [0, 0.4).
        int hash = ch * 37;
        // Example: 'a' is 97, 97 * 37 = 3589, the bucket is 89 and the offset is 0.356, so the
        // pitch is 1.156 plus the config offset.
        int bucket = Mathf.Abs(hash % 100); // 0..99
        float randomPitchOffset = bucket / 250f; // [0, 0.4)

        // Base pitch 0.8 plus the per-character offset, shifted by the voice config.
        float basePitch = 0.8f;
        float pitch = basePitch + randomPitchOffset + voiceConfig_.pitchOffset;

        // Stopping first keeps only one blip sounding at a time.
        MasterAudio.StopAllOfSound(SOUND_GROUP);
        var result = MasterAudio.PlaySound(SOUND_GROUP, voiceConfig_.volume, pitch);

        if (result.SoundPlayed && result.ActingVariation != null)
        {
            var variation = result.ActingVariation;

            bool enableLowPass = voiceConfig_.lowPassCutoff > 0f;
            var low = variation.GetComponent<AudioLowPassFilter>();
            if (low == null && enableLowPass)
                low = variation.gameObject.AddComponent<AudioLowPassFilter>();
            // A filter is added only when its cutoff is above 0; a filter already on the variation
            // is switched off otherwise, so it does not keep an earlier call's setting.
            if (low != null)
            {
                low.enabled = enableLowPass;
                if (enableLowPass)
                    low.cutoffFrequency = voiceConfig_.lowPassCutoff;
            }

            bool enableHighPass = voiceConfig_.highPassCutoff > 0f;
            var high = variation.GetComponent<AudioHighPassFilter>();
            if (high == null && enableHighPass)
                high = variation.gameObject.AddComponent<AudioHighPassFilter>();
            if (high != null)
            {
                high.enabled = enableHighPass;
                if (enableHighPass)
                    high.cutoffFrequency = voiceConfig_.highPassCutoff;
            }
        }
    }

    /// <summary>
    /// Silences blips without touching the count or the config.
    /// </summary>
    public static void Stop()
    {
        MasterAudio.StopAllOfSound(SOUND_GROUP);
    }
}
