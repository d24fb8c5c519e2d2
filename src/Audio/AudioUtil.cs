/*
 * Plays or stops a sound group through the SFX controller; if any link in the chain is missing,
 * the call does nothing.
 */
using Miraren.Audio;

namespace Miraren.Audio;

public static class AudioUtil
{
	public static void PlaySound(string soundGroup)
	{
		MetaManager.instance?.view?.GetSubView<AudioSubView>()?.GetController<SfxController>()?.PlaySound(soundGroup);
	}

	public static void StopSound(string soundGroup)
	{
		MetaManager.instance?.view?.GetSubView<AudioSubView>()?.GetController<SfxController>()?.StopSound(soundGroup);
	}
}
