/*
 * Decides which A/B test cohort the current player belongs to and turns that cohort into feature
 * switches for game code. GetCurABTestMode first honours a client config override. Otherwise it
 * reads the player's creation time and hash, picks the first abSettings window active at that time
 * and indexes that window's mode list by hash modulo its length. Each experiment family maps the
 * resulting ABModes value to a bit mask in a Get*ExperimentValues method, and the Is* helpers test
 * single bits of that mask. Several helpers instead return fixed values, check the platform or
 * read the player's first rewarded-video eCPM stat. Nothing is cached: each call that needs the
 * cohort re-reads player data through MetaManager, so answers can change once player data loads.
 */
using System;
using TMPro;
using UnityEngine;
using Miraren.Account;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.Model;
using Miraren.Analytics;

namespace Miraren.Util.Config
{
	/// <summary>
	/// Holds no per-player state; the cohort is derived from the player record on demand, and the
	/// only shared data is the abSettings table.
	/// </summary>
	public static class ConfigUtilExt
	{
		/// <summary>
		/// Compared with the FirstRVEcpm player stat. Players below it count as low value, and that
		/// includes the -1 returned when the stat cannot be reached and the 0 default when it is
		/// unset.
		/// </summary>
		public const double HIGH_VALUE_ECPM = 100d;
		public const string AdsModeKey = "AdsMode";
		public const string NeighborsModeKey = "NeighborsMode";
		public const string QuestModeKey = "QuestMode";
		public const string HouseModeKey = "HouseMode";
		public const string HouseTuningKey = "HouseTuningFlags";
		private const string MODE_NONE = "None";
		private const string MODE_CONTROL = "Control";
		private const string MODE_HOUSE = "House";
		private const string MODE_EASY_HOUSE = "EasyHouse";

		public static ConfigAdsMode GetAdsMode()
		{
			return ConfigAdsMode.Full;
		}

		/// <summary>
		/// Fixed at 1, so GetNeighborsMustCostAds (mode 2) and GetIsQuestHasGems (mode 3 or more)
		/// are false, and GetNeighborsUnlockAt never takes its mode-0 branch.
		/// </summary>
		public static int GetNeighborsMode()
		{
			return 1;
		}

		/// <summary>
		/// Outputs the unlock point as main chapter, sub chapter and quest index. Mode 0 sets both
		/// chapters to int.MaxValue and leaves questIndex at -1. Players whose Retention1 mask has
		/// the BigLvls bit unlock at 0/0/15; everyone else unlocks at 0/3/4.
		/// </summary>
		public static void GetNeighborsUnlockAt(out int mainChatper, out int subChapter, out int questIndex)
		{
			int neighborsMode = GetNeighborsMode();
			questIndex = -1;
			if (neighborsMode == 0)
			{
				mainChatper = int.MaxValue;
				subChapter = int.MaxValue;
				return;
			}
			if (IsRetention1_BigLvls())
			{
				mainChatper = 0;
				subChapter = 0;
				questIndex = 15;
				return;
			}
			mainChatper = 0;
			subChapter = 3;
			questIndex = 4;
		}

		public static bool GetNeighborsMustCostAds()
		{
			return GetNeighborsMode() == 2;
		}

		public static bool GetIsQuestHasGems()
		{
			return GetNeighborsMode() >= 3;
		}

		/// <summary>
		/// Answers true before ConfigUtil reports ready, while GetQuestMode answers 0 in the same
		/// state, so the two can disagree during startup. Once config is ready, a remote QuestMode
		/// of 2 or more turns this on, and a missing key reads as 0.
		/// </summary>
		public static bool GetIsQuest2xCash()
		{
			if (!ConfigUtil.IsReady())
			{
				return true;
			}
			return SkyGameAnalyticsBridge.GetConfigInt(QuestModeKey, 0) >= 2;
		}

		public static int GetQuestMode()
		{
			if (!ConfigUtil.IsReady())
			{
				return 0;
			}
			return SkyGameAnalyticsBridge.GetConfigInt(QuestModeKey, 0);
		}

		/// <summary>
		/// Bit mask: 1 is house, 2 is better investor, 4 is easier coins. With the value 1, only
		/// GetIsHouse is true.
		/// </summary>
		private static int GetHouseTuningValue()
		{
			return 1;
		}

		public static bool GetIsHouse()
		{
			return (GetHouseTuningValue() & 1) > 0;
		}

		public static bool GetIsBetterInvestor()
		{
			return (GetHouseTuningValue() & 2) > 0;
		}

		public static bool GetIsEasierCoins()
		{
			return (GetHouseTuningValue() & 4) > 0;
		}

		/// <summary>
		/// Bit 1 is manual upgrades; with the value 1, IsUpgradeManual is true.
		/// </summary>
		public static int GetUpgradesExperimentValues()
		{
			return 1;
		}

		public static bool IsUpgradeManual()
		{
			return (GetUpgradesExperimentValues() & 1) > 0;
		}

		/// <summary>
		/// Bit 1 is cash cost up and bit 2 is gardener box; the value 0 leaves both false.
		/// </summary>
		private static int GetAdMonExperimentValues()
		{
			return 0;
		}

		public static bool IsAdMon_GardenerBox()
		{
			return (GetAdMonExperimentValues() & 2) > 0;
		}

		public static bool IsAdMon_CashCostUp()
		{
			return (GetAdMonExperimentValues() & 1) > 0;
		}

		/// <summary>
		/// Always throws, so any call surfaces as a UnityException at runtime instead of returning
		/// a value.
		/// </summary>
		public static int GetGearExperimentValues()
		{
			throw new UnityException("ConfigUtilExt.GetGearExperimentValues Experiment Concluded");
		}

		public static bool IsGear_Outfit()
		{
			return true;
		}

		public static bool IsGear_SkipIts(GardenGame game)
		{
			return false;
		}

		public static bool IsGear_Neighbors()
		{
			return true;
		}

		public static bool IsGear_DailyDeals()
		{
			return true;
		}

		public static bool IsGear_PermaOffers()
		{
			throw new UnityException("[ConfigUtilExt].IsGear_PermaOffers is obsolete");
		}

		/// <summary>
		/// Mask bits: 1 is rewarded video at x2, 2 is banner, 4 is easier stage 4 and 8 is skip-it
		/// pass. Combined arms add the bits, e.g. AdMon2RvX2HasSkipItPass = 1 + 8 = 9. None, House
		/// and every earlier family sit at or below AdMon2Control and give 0, and later families
		/// fall to the default 0.
		/// </summary>
		public static int GetAdMon2ExperimentValues()
		{
			ABModes mode = GetCurABTestMode();
			if (mode <= ABModes.AdMon2Control)
			{
				return 0;
			}
			switch (mode)
			{
				case ABModes.AdMon2RvX2:
					return 1;
				case ABModes.AdMon2Banner:
					return 2;
				case ABModes.AdMon2Easier4:
					return 4;
				case ABModes.AdMon2ControlNoSkipItPass:
					return 0;
				case ABModes.AdMon2ControlHasSkipItPass:
					return 8;
				case ABModes.AdMon2RvX2NoSkipItPass:
					return 1;
				case ABModes.AdMon2RvX2HasSkipItPass:
					return 9;
				case ABModes.AdMon2Easier4NoSkipItPass:
					return 4;
				case ABModes.AdMon2Esier4HasSkipItPass:
					return 12;
				default:
					return 0;
			}
		}

		/// <summary>
		/// Decided by the eCPM stat rather than the AdMon2 mask. A first RV eCPM of 60 gives true
		/// here and false from IsAdMon2_EasierStage4, and 150 gives the reverse, so exactly one of
		/// the two is true.
		/// </summary>
		public static bool IsAdMon2_ShowRVAtX2()
		{
			return GetFirstRVEcpm() < HIGH_VALUE_ECPM;
		}

		public static bool IsAdMon2_ShowBanner()
		{
			return false;
		}

		public static bool IsAdMon2_EasierStage4()
		{
			return GetFirstRVEcpm() >= HIGH_VALUE_ECPM;
		}

		/// <summary>
		/// Checks the platform rather than the cohort: true only on iOS.
		/// </summary>
		public static bool IsAdMon2_SkipItPass()
		{
			return Application.platform == RuntimePlatform.IPhonePlayer;
		}

		/// <summary>
		/// Bit 1 is milestones and bit 2 is perma offers. None and House sit below IAPMilestone and
		/// give 0. Every mode above IAPHDecorGemsOnly gives 3, so all later families keep both IAP
		/// features on. IAPHDecorGemsOnly gives 5, which sets milestones plus bit 4, and neither
		/// helper below tests bit 4.
		/// </summary>
		private static int GetIAPExperimentValues()
		{
			ABModes mode = GetCurABTestMode();
			if (mode < ABModes.IAPMilestone)
			{
				return 0;
			}
			if (mode > ABModes.IAPHDecorGemsOnly)
			{
				return 3;
			}
			switch (mode)
			{
				case ABModes.IAPHDecorGemsOnly:
					return 5;
				case ABModes.IAPBoth:
					return 3;
				case ABModes.IAPMilestone:
					return 1;
				default:
					return 0;
			}
		}

		public static bool IsIAPMode_PermaOffers()
		{
			return (GetIAPExperimentValues() & 2) > 0;
		}

		public static bool IsIAPMode_Milestones()
		{
			return (GetIAPExperimentValues() & 1) > 0;
		}

		public static string GetCurABTestModeString()
		{
			return GetCurABTestMode().ToString();
		}

		/// <summary>
		/// Outputs -1 and 0 when the sub manager, the player record or its playerData is missing;
		/// GetCurABTestMode reads -1 as "no cohort". A creation time at or before a fixed early
		/// cutoff is treated as unset and replaced by the terms-of-service acceptance time, or by 0
		/// when that is null. A value of 0 falls before the first window and yields House.
		/// </summary>
		private static void GetAccountInfo(out long createdAt, out uint hash)
		{
			PlayerDataSubManager playerDataManager = MetaManager.instance.GetSubManager<PlayerDataSubManager>();
			createdAt = -1L;
			hash = 0u;
			if (playerDataManager == null || playerDataManager.GetDbPlayer() == null || playerDataManager.GetDbPlayer().playerData == null)
			{
				return;
			}
			dbPlayer player = playerDataManager.GetDbPlayer();
			createdAt = player.createdAt.ToUnixTimeSeconds();
			if (createdAt <= new DateTimeOffset(2000, 1, 1, 1, 1, 1, TimeSpan.Zero).ToUnixTimeSeconds())
			{
				createdAt = player.playerData?.tosAcceptAt?.ToUnixTimeSeconds() ?? 0L;
			}
			hash = player.hash;
		}

		/// <summary>
		/// Turns an override integer into an ABModes member. 1006 has no member of its own and is
		/// mapped to October2026Control before the scan. Any other value must match a declared
		/// member exactly or a UnityException is thrown: 1003 throws, while 1010 returns
		/// DimTapToClose.
		/// </summary>
		private static ABModes ManualParseMode(int enumValue)
		{
			if (enumValue == 1006)
			{
				return ABModes.October2026Control;
			}
			// Enum.GetValues yields boxed members; unboxing to int works because ABModes has int
			// as its underlying type.
			foreach (object value in Enum.GetValues(typeof(ABModes)))
			{
				if (enumValue == (int)value)
				{
					return (ABModes)value;
				}
			}
			throw new UnityException("[ConfigUtilExt].ManualParseMode Failed: " + enumValue.ToString());
		}

		public static ABModes GetCurABTestMode()
		{
			// Any positive override beats the player data. This path is also the only way to reach
			// modes that appear in no abSettings entry, such as the September2026 modes and the
			// 1000-range modes.
			if (ClientConfig.config.abTestOverride > 0)
			{
				return ManualParseMode(ClientConfig.config.abTestOverride);
			}
			GetAccountInfo(out long createdAt, out uint hash);
			// A missing player record yields None, which sends each experiment mask to its control
			// or default value.
			if (createdAt < 0L)
			{
				return ABModes.None;
			}
			// Accounts created at or before the first window's start predate all experiments and
			// get House; this depends on abSettings[0] being the earliest window.
			if (createdAt <= abSettings[0].startAt)
			{
				return GetCurABTestMode_House();
			}
			int settingsIndex = -1;
			// The first active window wins, so overlapping windows resolve to the earlier entry.
			// Accounts created in a gap between windows, or after the last window ends, match
			// nothing and get None.
			for (int i = 0; i < abSettings.Length; i++)
			{
				if (abSettings[i].IsActive(createdAt))
				{
					settingsIndex = i;
					break;
				}
			}
			if (settingsIndex < 0)
			{
				return ABModes.None;
			}
			// The arm is hash modulo the mode count, so it depends on the order of the modes
			// array. With hash 10 and the four-mode June2026 list, 10 % 4 = 2 selects
			// June2026BattlePass7Day. Reordering or appending to a list moves existing players to
			// other arms.
			int modeIndex = (int)(hash % abSettings[settingsIndex].modes.Length);
			return abSettings[settingsIndex].modes[modeIndex];
		}

		private static ABModes GetCurABTestMode_House()
		{
			return ABModes.House;
		}

		/// <summary>
		/// Returns -1 when MetaManager, the data manager or its init, the player, or any link down
		/// to playerStatsManager is missing. Otherwise it reads the stat with 0 as the default.
		/// Both -1 and 0 fall below HIGH_VALUE_ECPM and below the 50 used by
		/// IsMonetize2_eCPMPricer.
		/// </summary>
		private static double GetFirstRVEcpm()
		{
			if (MetaManager.instance == null)
			{
				return -1d;
			}
			PlayerDataSubManager playerDataManager = MetaManager.instance.GetSubManager<PlayerDataSubManager>();
			if (playerDataManager == null || !playerDataManager.IsInit())
			{
				return -1d;
			}
			dbPlayer player = playerDataManager.GetDbPlayer();
			if (player == null || player.playerData == null || player.playerData.metaSave == null || player.playerData.metaSave.playerStatsManager == null)
			{
				return -1d;
			}
			return player.playerData.metaSave.playerStatsManager.GetPlayerStat<double>(PlayerStat.FirstRVEcpm, 0d);
		}

		/// <summary>
		/// Bits: 1 forced interstitial, 2 task gems to ads, 4 catalog cash to ads, 8 easier battle
		/// pass, 16 cheaper, 32 optimal, 64 fast-to-slow. So ForcedInterCheaper = 1 + 16 = 17,
		/// Optimal = 1 + 32 = 33 and FastToSlow = 1 + 64 = 65. Modes up to AdMon3Control give 0.
		/// Every later family falls to the default 65, so Monetize1 and later cohorts carry the
		/// forced-interstitial bit.
		/// </summary>
		public static int GetAdMon3ExperimentValues()
		{
			ABModes mode = GetCurABTestMode();
			if (mode <= ABModes.AdMon3Control)
			{
				return 0;
			}
			switch (mode)
			{
				case ABModes.AdMon3ForcedInter:
					return 1;
				case ABModes.AdMon3TaskGemsToAds:
					return 2;
				case ABModes.AdMon3CatalogCashToAds:
					return 4;
				case ABModes.AdMon3EasierBattlePass:
					return 8;
				case ABModes.AdMon3ForcedInterCheaper:
					return 17;
				case ABModes.AdMon3ForcedInterFastToSlow:
					return 65;
				case ABModes.AdMon3Optimal:
					return 33;
				default:
					return 65;
			}
		}

		/// <summary>
		/// True for any account created at or after a fixed cutoff, whatever its cohort; older
		/// accounts depend on bit 1. Without an override, a missing player record gives createdAt
		/// -1 and mode None, so the mask is 0 and the result is false.
		/// </summary>
		public static bool IsAdMon3ForcedInter()
		{
			GetAccountInfo(out long createdAt, out uint hash);
			return createdAt >= new DateTimeOffset(2025, 10, 1, 12, 0, 0, TimeSpan.Zero).ToUnixTimeSeconds() || (GetAdMon3ExperimentValues() & 1) > 0;
		}

		public static bool IsAdMon3TaskGemsToAds()
		{
			return false;
		}

		public static bool IsAdMon3CatalogCashToAds()
		{
			return false;
		}

		public static bool IsAdMon3_EasierBattlePass()
		{
			return false;
		}

		public static bool IsAdMon3_CheaperSkipForcedAd()
		{
			return Application.platform == RuntimePlatform.Android;
		}

		/// <summary>
		/// Only AdMon3Optimal (33) sets bit 32; the default 65 lacks it.
		/// </summary>
		public static bool IsAdMon3_ForcedInterOptimal()
		{
			return (GetAdMon3ExperimentValues() & 32) > 0;
		}

		public static bool IsAdMon3_ForcedInterFastToSlow()
		{
			return Application.platform == RuntimePlatform.IPhonePlayer;
		}

		/// <summary>
		/// Bits: 1 milestone offers, 2 watch-ad boosts, 4 endless offers; the combined arm 7 sets
		/// all three. Control, earlier modes and later modes all get 3, so milestone offers and ad
		/// boosts stay on outside the arms.
		/// </summary>
		public static int GetMonetize1ExperimentValues()
		{
			ABModes mode = GetCurABTestMode();
			if (mode <= ABModes.Monetize1Control)
			{
				return 3;
			}
			switch (mode)
			{
				case ABModes.Monetize1MilestoneOffers:
					return 1;
				case ABModes.Monetize1WatchAdMoreBoosts:
					return 2;
				case ABModes.Monetize1EndlessOffers:
					return 4;
				case ABModes.Monetize1MilestoneEndlessAdBoost:
					return 7;
				default:
					return 3;
			}
		}

		public static bool IsMonetize1_MilestoneOffers()
		{
			return (GetMonetize1ExperimentValues() & 1) > 0;
		}

		public static bool IsMonetize1_WatchAdMoreBoosts()
		{
			return (GetMonetize1ExperimentValues() & 2) > 0;
		}

		public static bool IsMonetize1_EndlessOffers()
		{
			return (GetMonetize1ExperimentValues() & 4) > 0;
		}

		/// <summary>
		/// Bit 16 means "not in a Retention1 arm" and covers control, earlier and later cohorts.
		/// The arms give 1, 2, 4 or 8, and Retention1All gives 14 = 2 + 4 + 8. Each helper below
		/// checks bit 16 first and, when it is set, uses its own fallback instead of the arm bits.
		/// </summary>
		public static int GetRetention1ExperimentValues()
		{
			ABModes mode = GetCurABTestMode();
			if (mode <= ABModes.Retention1Control)
			{
				return 16;
			}
			switch (mode)
			{
				case ABModes.Retention1ChallengeEarly:
					return 1;
				case ABModes.Retention1InterCheapFastToSlow:
					return 2;
				case ABModes.Retention1RaceOutfitGur:
					return 4;
				case ABModes.Retention1BigLvls:
					return 8;
				case ABModes.Retention1All:
					return 14;
				default:
					return 16;
			}
		}

		/// <summary>
		/// Outside the arms, the race box is guaranteed only for iOS players whose first RV eCPM is
		/// below HIGH_VALUE_ECPM, which includes players with no stat (-1). Inside the arms, bit 4
		/// decides.
		/// </summary>
		public static bool IsRetention1_GuaranteedRaceBox()
		{
			if ((GetRetention1ExperimentValues() & 16) > 0)
			{
				double firstRVEcpm = GetFirstRVEcpm();
				return Application.platform == RuntimePlatform.IPhonePlayer && firstRVEcpm < HIGH_VALUE_ECPM;
			}
			return (GetRetention1ExperimentValues() & 4) > 0;
		}

		/// <summary>
		/// Outside the arms this follows the platform (true on iOS); inside, bit 2 decides.
		/// </summary>
		public static bool IsRetention1_InterCheapLateMidToSlow()
		{
			if ((GetRetention1ExperimentValues() & 16) > 0)
			{
				return Application.platform == RuntimePlatform.IPhonePlayer;
			}
			return (GetRetention1ExperimentValues() & 2) > 0;
		}

		public static bool IsRetention1_ChallengeEarly()
		{
			if ((GetRetention1ExperimentValues() & 16) > 0)
			{
				return false;
			}
			return (GetRetention1ExperimentValues() & 1) > 0;
		}

		/// <summary>
		/// Also feeds GetNeighborsUnlockAt, so the BigLvls and All arms (bit 8) move the neighbors
		/// unlock to quest 15.
		/// </summary>
		public static bool IsRetention1_BigLvls()
		{
			if ((GetRetention1ExperimentValues() & 16) > 0)
			{
				return false;
			}
			return (GetRetention1ExperimentValues() & 8) > 0;
		}

		/// <summary>
		/// Bits: 1 cross promo, 2 no-merge races, 4 eCPM pricer. Control, earlier modes and later
		/// modes give 0.
		/// </summary>
		public static int GetMonetize2ExperimentValues()
		{
			ABModes mode = GetCurABTestMode();
			if (mode <= ABModes.Monetize2Control)
			{
				return 0;
			}
			switch (mode)
			{
				case ABModes.Monetize2CrossPromo:
					return 1;
				case ABModes.Monetize2NoMergeManyRaces:
					return 2;
				case ABModes.Monetize2eCPMPricer:
					return 4;
				default:
					return 0;
			}
		}

		public static bool IsMonetize2_CrossPromo()
		{
			return (GetMonetize2ExperimentValues() & 1) > 0;
		}

		public static bool IsMonetize2_NoMergeManyRaces()
		{
			return (GetMonetize2ExperimentValues() & 2) > 0;
		}

		public static int GetEventGrpFlag_Monetize2()
		{
			return 2;
		}

		/// <summary>
		/// Needs both the arm bit and a first RV eCPM of 50 or less; a player with no stat (-1)
		/// passes the eCPM check.
		/// </summary>
		public static bool IsMonetize2_eCPMPricer()
		{
			return (GetMonetize2ExperimentValues() & 4) > 0 && GetFirstRVEcpm() <= 50d;
		}

		/// <summary>
		/// Bits: 1 story, 2 half fest prices, 4 live-ops alert. The Is* methods below return fixed
		/// or platform values and do not read this mask.
		/// </summary>
		public static int GetMay2025ExperimentValues()
		{
			ABModes mode = GetCurABTestMode();
			if (mode <= ABModes.May2025Control)
			{
				return 0;
			}
			switch (mode)
			{
				case ABModes.May2025Story:
					return 1;
				case ABModes.May2025HalfFestPrices:
					return 2;
				case ABModes.May2025LiveOpsAlertNew:
					return 4;
				default:
					return 0;
			}
		}

		public static bool IsMay2025_Story()
		{
			return false;
		}

		public static bool IsMay2025_HalfFestPrices()
		{
			return Application.platform == RuntimePlatform.Android;
		}

		public static bool IsMay2025_LiveOpsAlertNew()
		{
			return true;
		}

		/// <summary>
		/// Bits: 1 no-merge races, 2 seven-day battle pass, 4 less free gems. Any mode outside the
		/// three arms gives 0.
		/// </summary>
		public static int GetJune2026ExperimentValues()
		{
			ABModes mode = GetCurABTestMode();
			if (mode <= ABModes.June2026Control)
			{
				return 0;
			}
			switch (mode)
			{
				case ABModes.June2026NoMergeManyRaces:
					return 1;
				case ABModes.June2026BattlePass7Day:
					return 2;
				case ABModes.June2026LessFreeGems:
					return 4;
				default:
					return 0;
			}
		}

		public static bool IsJune2026_NoMergeManyRaces()
		{
			return false;
		}

		public static bool IsJune2026_BattlePass7Day()
		{
			return (GetJune2026ExperimentValues() & 2) > 0;
		}

		public static bool IsJune2026_LessFreeGems()
		{
			return (GetJune2026ExperimentValues() & 4) > 0;
		}

		/// <summary>
		/// Returns 2 for the seven-day battle pass arm and 1 for everyone else.
		/// </summary>
		public static int GetEventGrpFlag_June2026_BattlePass()
		{
			if (IsJune2026_BattlePass7Day())
			{
				return 2;
			}
			return 1;
		}

		/// <summary>
		/// Bits: 1 decor preview, 2 early pets, 4 many-to-low gems. Any mode outside the three arms
		/// gives 0.
		/// </summary>
		public static int GetAugust2026ExperimentValues()
		{
			ABModes mode = GetCurABTestMode();
			if (mode <= ABModes.August2026Control)
			{
				return 0;
			}
			switch (mode)
			{
				case ABModes.August2026DecorPreview:
					return 1;
				case ABModes.August2026EarlyPets:
					return 2;
				case ABModes.August2026ManyToLowGems:
					return 4;
				default:
					return 0;
			}
		}

		public static bool IsAugust2026_DecorPreview()
		{
			return (GetAugust2026ExperimentValues() & 1) > 0;
		}

		public static bool IsAugust2026_EarlyPets()
		{
			return (GetAugust2026ExperimentValues() & 2) > 0;
		}

		public static bool IsAugust2026_ManyToLowGems()
		{
			return (GetAugust2026ExperimentValues() & 4) > 0;
		}

		/// <summary>
		/// Compares the cohort directly, so it is true for both streak arms; the Fast and Slow
		/// helpers below tell the arms apart through bits 1 and 2.
		/// </summary>
		public static bool IsSeptember2026DailyStreak()
		{
			ABModes mode = GetCurABTestMode();
			return mode == ABModes.September2026DailyStreakFast || mode == ABModes.September2026DailyStreakSlow;
		}

		public static int GetSeptember2026ExperimentValues()
		{
			ABModes mode = GetCurABTestMode();
			if (mode <= ABModes.September2026Control)
			{
				return 0;
			}
			switch (mode)
			{
				case ABModes.September2026DailyStreakFast:
					return 1;
				case ABModes.September2026DailyStreakSlow:
					return 2;
				default:
					return 0;
			}
		}

		public static bool IsSeptember2026DailyStreakFast()
		{
			return (GetSeptember2026ExperimentValues() & 1) > 0;
		}

		public static bool IsSeptember2026DailyStreakSlow()
		{
			return (GetSeptember2026ExperimentValues() & 2) > 0;
		}

		/// <summary>
		/// Modes at or below October2026Control give 0, and that includes override 1006 through
		/// ManualParseMode. OutfitMult (bit 4) is not in the last window's list, so only the
		/// override reaches it.
		/// </summary>
		public static int GetOctober2026ExperimentValues()
		{
			ABModes mode = GetCurABTestMode();
			if (mode <= ABModes.October2026Control)
			{
				return 0;
			}
			switch (mode)
			{
				case ABModes.October2026DecorSeries:
					return 1;
				case ABModes.October2026DecorShop:
					return 2;
				case ABModes.October2026OutfitMult:
					return 4;
				default:
					return 0;
			}
		}

		public static bool IsOctober2026_DecorSeries()
		{
			return (GetOctober2026ExperimentValues() & 1) > 0;
		}

		public static bool IsOctober2026_DecorShop()
		{
			return (GetOctober2026ExperimentValues() & 2) > 0;
		}

		public static bool IsOctober2026_OutfitMult()
		{
			return (GetOctober2026ExperimentValues() & 4) > 0;
		}

		/// <summary>
		/// These single-mode checks compare against 1000-range members that no abSettings window
		/// lists, so each is true only when abTestOverride selects that mode.
		/// </summary>
		public static bool IsInter10()
		{
			return GetCurABTestMode() == ABModes.Inter10;
		}

		public static bool IsNoFillCrossPromo()
		{
			return GetCurABTestMode() == ABModes.NoFillCrossPromo;
		}

		public static bool IsPetsBackToBack7Day()
		{
			return GetCurABTestMode() == ABModes.PetsBackToBack7Day;
		}

		public static bool IsGardenerSellTipPile()
		{
			return GetCurABTestMode() == ABModes.GardenerSellTipPile;
		}

		public static bool IsOfferAmmo()
		{
			return GetCurABTestMode() == ABModes.OfferAmmo;
		}

		public static bool IsDimTapToClose()
		{
			return GetCurABTestMode() == ABModes.DimTapToClose;
		}

		/// <summary>
		/// Returns 2 for PetsBackToBack7Day and 1 for everyone else.
		/// </summary>
		public static int GetEventGrpFlag_Pets()
		{
			if (IsPetsBackToBack7Day())
			{
				return 2;
			}
			return 1;
		}

		public static bool IsIncHouseDecorCostWhenLowShowRooms()
		{
			return true;
		}

		/// <summary>
		/// Experiment windows in chronological order, each holding a start, an end and the arms
		/// that new accounts are split across. GetCurABTestMode uses entry 0's start as the House
		/// cutoff and takes the first window whose IsActive accepts the creation time, so new
		/// windows go at the end. As a public static array it is shared, and any caller can replace
		/// or edit it at runtime.
		/// </summary>
		public static ABSettings[] abSettings =  new ABSettings[]{
			new ABSettings(new DateTimeOffset(2024, 11, 07, 22, 00, 0, TimeSpan.Zero),
                new DateTimeOffset(2024,11,23,01,00,0, TimeSpan.Zero),
				new ABModes[]{ABModes.IAPMilestone, ABModes.IAPBoth, ABModes.IAPHDecorGemsOnly}),
			new ABSettings(new DateTimeOffset(2024, 11, 23, 01, 00, 0, TimeSpan.Zero),
                new DateTimeOffset(2024,12,19,06,00,0, TimeSpan.Zero),
				new ABModes[]{ABModes.AdMonControl, ABModes.AdMonGardenerBox, ABModes.AdMonCashCostUp}),
			new ABSettings(new DateTimeOffset(2024, 12, 19, 06, 00, 0, TimeSpan.Zero),
                new DateTimeOffset(2025,01,29,23,00,0, TimeSpan.Zero),
				new ABModes[]{ABModes.GearControl, ABModes.GearOutfits, ABModes.GearOutfitsSkipIts}),
			new ABSettings(
				new DateTimeOffset(2025, 01, 29, 23, 00, 0, TimeSpan.Zero),
				new DateTimeOffset(2025, 02, 10, 22, 00, 0, TimeSpan.Zero),
				new ABModes[]{ABModes.GearOutfits, ABModes.GearOutfitNeighborsAllOffers, ABModes.GearOutfitNeighborsDailyOffersNoSkipIt}),
			new ABSettings(
				new DateTimeOffset(2025, 02, 10, 22, 00, 0, TimeSpan.Zero),
				new DateTimeOffset(2025, 03, 15, 04, 00, 0, TimeSpan.Zero),
				new ABModes[]{
				ABModes.GearOutfitsAuto, 
				ABModes.GearOutfitNeighborsAllOffersAuto, 
				ABModes.GearOutfitNeighborsDailyOffersNoSkipItAuto,
				ABModes.GearOutfitsManual, 
				ABModes.GearOutfitNeighborsAllOffersManual, 
				ABModes.GearOutfitNeighborsDailyOffersNoSkipItManual}),
			new ABSettings(
				new DateTimeOffset(2025, 03, 15 , 04, 00, 0, TimeSpan.Zero),
				new DateTimeOffset(2025, 03, 22, 04, 00, 0, TimeSpan.Zero),
				new ABModes[]{
				ABModes.AdMon2Control,
				ABModes.AdMon2Banner,
				ABModes.AdMon2RvX2,
				ABModes.AdMon2Easier4}),
			new ABSettings(
				new DateTimeOffset(2025, 03, 22 , 04, 00, 0, TimeSpan.Zero),
				new DateTimeOffset(2025, 05, 17, 00, 59, 59, TimeSpan.Zero),
				new ABModes[]{
				ABModes.AdMon2ControlNoSkipItPass,
				ABModes.AdMon2ControlHasSkipItPass,
				ABModes.AdMon2RvX2NoSkipItPass,
				ABModes.AdMon2RvX2HasSkipItPass,
				ABModes.AdMon2Easier4NoSkipItPass,
				ABModes.AdMon2Esier4HasSkipItPass}),
			new ABSettings(
				new DateTimeOffset(2025, 05, 17 , 01, 00, 0, TimeSpan.Zero),
				new DateTimeOffset(2025, 06, 24, 11, 59, 59, TimeSpan.Zero),
				new ABModes[]{
				ABModes.AdMon3Control,
				ABModes.AdMon3ForcedInter,
				ABModes.AdMon3CatalogCashToAds,
				ABModes.AdMon3TaskGemsToAds}),
			new ABSettings(
				new DateTimeOffset(2025, 06, 24 , 12, 00, 0, TimeSpan.Zero),
				new DateTimeOffset(2025, 08, 24, 11, 59, 59, TimeSpan.Zero),
				new ABModes[]{
				ABModes.AdMon3Control,
				ABModes.AdMon3ForcedInter,
				ABModes.AdMon3EasierBattlePass,
				ABModes.AdMon3ForcedInterCheaper}),
			new ABSettings(
				new DateTimeOffset(2025, 08, 24 , 12, 00, 0, TimeSpan.Zero),
				new DateTimeOffset(2025, 10, 03, 5, 59, 59, TimeSpan.Zero),
				new ABModes[]{
				ABModes.AdMon3Control,
				ABModes.AdMon3ForcedInter,
				ABModes.AdMon3Optimal,
				ABModes.AdMon3ForcedInterFastToSlow}),
			new ABSettings(
				new DateTimeOffset(2025, 10, 03 , 06, 00, 0, TimeSpan.Zero), 
				new DateTimeOffset(2025, 11, 19, 0, 0, 0, TimeSpan.Zero),
				new ABModes[]{
				ABModes.Monetize1Control,
				ABModes.Monetize1EndlessOffers,
				ABModes.Monetize1MilestoneOffers,
				ABModes.Monetize1WatchAdMoreBoosts,
				ABModes.Monetize1MilestoneEndlessAdBoost}),
			new ABSettings(
				new DateTimeOffset(2026, 02, 16 , 07, 00, 0, TimeSpan.Zero),
				new DateTimeOffset(2026, 02, 21 , 06, 59, 59, TimeSpan.Zero),
				new ABModes[]{
				ABModes.Retention1Control,
				ABModes.Retention1InterCheapFastToSlow,
				ABModes.Retention1RaceOutfitGur,
				ABModes.Retention1BigLvls}),
			new ABSettings(
				new DateTimeOffset(2026, 02, 21 , 07, 00, 0, TimeSpan.Zero),
				new DateTimeOffset(2026, 03, 22 , 06, 59, 59, TimeSpan.Zero),
				new ABModes[]{
				ABModes.Retention1Control,
				ABModes.Retention1ChallengeEarly,
				ABModes.Retention1InterCheapFastToSlow,
				ABModes.Retention1RaceOutfitGur,
				ABModes.Retention1BigLvls}),
			new ABSettings(
				new DateTimeOffset(2026, 03, 22 , 07, 00, 0, TimeSpan.Zero),
				new DateTimeOffset(2026, 04, 26 , 07, 59, 59, TimeSpan.Zero),
				new ABModes[]{
				ABModes.Monetize2Control,
				ABModes.Monetize2CrossPromo,
				ABModes.Monetize2eCPMPricer,
				ABModes.Monetize2NoMergeManyRaces}),
			new ABSettings(
				new DateTimeOffset(2026, 04, 26 , 8, 00, 0, TimeSpan.Zero),
				new DateTimeOffset(2026, 06, 8 , 15, 59, 59, TimeSpan.Zero),
				new ABModes[]{
				ABModes.May2025Control,
				ABModes.May2025HalfFestPrices,
				ABModes.May2025LiveOpsAlertNew,
				ABModes.May2025Story}),
			new ABSettings(
				new DateTimeOffset(2026, 06, 8, 16, 00, 0, TimeSpan.Zero),
				new DateTimeOffset(2026, 08, 19, 15, 59, 59, TimeSpan.Zero),
				new ABModes[]{
				ABModes.June2026Control,
				ABModes.June2026NoMergeManyRaces,
				ABModes.June2026BattlePass7Day,
				ABModes.June2026LessFreeGems}),
			new ABSettings(
				new DateTimeOffset(2026, 8, 19 , 16, 00, 0, TimeSpan.Zero),
				new DateTimeOffset(2026, 10, 01 , 15, 59, 59, TimeSpan.Zero),
				new ABModes[]{
				ABModes.August2026Control,
				ABModes.August2026DecorPreview,
				ABModes.August2026EarlyPets,
				ABModes.August2026ManyToLowGems}),
			new ABSettings(
				new DateTimeOffset(2026, 10, 01 , 16, 00, 0, TimeSpan.Zero),
				new DateTimeOffset(2035, 12, 30 , 15, 59, 59, TimeSpan.Zero),
				new ABModes[]{
				ABModes.October2026Control,
				ABModes.October2026DecorSeries,
				ABModes.October2026DecorShop})
		};

		/// <summary>
		/// Values are explicit because abTestOverride matches them as integers and the
		/// Get*ExperimentValues methods compare them by range with "mode &lt;= Control". So each
		/// family must stay contiguous with its Control lowest, and every later family must be
		/// numbered higher. ManualParseMode handles 1006 even though no member has that value.
		/// </summary>
		public enum ABModes
		{
			None = 0,
			House = 2,
			IAPMilestone = 4,
			IAPBoth = 5,
			IAPHDecorGemsOnly = 6,
			AdMonControl = 7,
			AdMonCashCostUp = 8,
			AdMonGardenerBox = 9,
			GearControl = 10,
			GearOutfits = 11,
			GearOutfitsSkipIts = 12,
			GearOutfitNeighborsAllOffers = 13,
			GearOutfitNeighborsDailyOffersNoSkipIt = 14,
			GearOutfitsAuto = 15,
			GearOutfitsManual = 16,
			GearOutfitNeighborsAllOffersAuto = 17,
			GearOutfitNeighborsAllOffersManual = 18,
			GearOutfitNeighborsDailyOffersNoSkipItAuto = 19,
			GearOutfitNeighborsDailyOffersNoSkipItManual = 20,
			AdMon2Control = 21,
			AdMon2RvX2 = 22,
			AdMon2Banner = 23,
			AdMon2Easier4 = 24,
			AdMon2ControlNoSkipItPass = 25,
			AdMon2ControlHasSkipItPass = 26,
			AdMon2RvX2NoSkipItPass = 27,
			AdMon2RvX2HasSkipItPass = 28,
			AdMon2Easier4NoSkipItPass = 29,
			AdMon2Esier4HasSkipItPass = 30,
			AdMon3Control = 31, 
			AdMon3ForcedInter = 32,
			AdMon3TaskGemsToAds = 33,
			AdMon3CatalogCashToAds = 34,
			AdMon3EasierBattlePass = 35,
			AdMon3ForcedInterCheaper = 36,
			AdMon3Optimal = 37,
			AdMon3ForcedInterFastToSlow = 38,
			Monetize1Control = 45,
			Monetize1MilestoneOffers = 46,
			Monetize1WatchAdMoreBoosts = 47,
			Monetize1EndlessOffers = 48,
			Monetize1MilestoneEndlessAdBoost = 49,
			Retention1Control = 50,
			Retention1ChallengeEarly = 51,
			Retention1RaceOutfitGur = 52,
			Retention1InterCheapFastToSlow = 53,
			Retention1BigLvls = 54,
			Retention1All = 55,
			Monetize2Control = 56,
			Monetize2CrossPromo = 57,
			Monetize2NoMergeManyRaces = 58,
			Monetize2eCPMPricer = 59,
			May2025Control = 60,
			May2025Story = 61,
			May2025HalfFestPrices = 62,
			May2025LiveOpsAlertNew = 63,
			June2026Control = 64,
			June2026NoMergeManyRaces = 65,
			June2026BattlePass7Day = 66,
			June2026LessFreeGems = 67,
			August2026Control = 68,
			August2026DecorPreview = 69,
			August2026EarlyPets = 70,
			August2026ManyToLowGems = 71,
			September2026Control = 72,
			September2026DailyStreakFast = 73,
			September2026DailyStreakSlow = 74,
			October2026Control = 75,
			October2026DecorSeries = 76,
			October2026DecorShop = 77,
			October2026OutfitMult = 78,
			/// <summary>
			/// Standalone modes sit above every Control, so each family mask treats them like a
			/// later cohort: AdMon3 gives 65, Monetize1 gives 3 and Retention1 gives 16.
			/// </summary>
			Inter10 = 1000,
			NoFillCrossPromo = 1001,
			PetsBackToBack7Day = 1005,
			GardenerSellTipPile = 1007,
			OfferAmmo = 1009,
			DimTapToClose = 1010
		}
	}
}
