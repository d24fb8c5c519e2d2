/*
 * String keys for sound effects: button press, collecting acorns, gems, flour and paper, and
 * normal and quick reward gains; SFX_CollectPaper's value uses a different word order from its
 * constant name.
 */
using Miraren.BattlePop;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.Audio
{
	public static class AudioUtil
	{
		public const string SFX_ButtonPress = "SFX_ButtonPress";
		
		public const string SFX_CollectAcorns = "SFX_CollectAcorns";
		public const string SFX_CollectGems = "SFX_CollectGems";
		public const string SFX_CollectFlour = "SFX_CollectFlour";
		public const string SFX_CollectPaper = "SFX_PaperCollect";
		public const string SFX_RewardGain = "SFX_RewardGain";
		public const string SFX_RewardGain_Quick = "SFX_RewardGain_Quick";
	}
}
