// Stand-in for I2 Localization (I2.Loc): the generated ScriptLocalization term accessors the games read; Group_Sub.Term reads the term "Group/Sub/Term".
using System.Runtime.CompilerServices;

namespace I2.Loc
{
    public static class ScriptLocalization
    {
        /// <summary>
        /// The term is built at run time from the class's category constant and the name of the
        /// calling property, which CallerMemberName supplies, so renaming a property or editing a
        /// class's C changes which term is looked up. I2's generated accessors instead pass each
        /// full term to LocalizationManager.GetTranslation as a literal string.
        /// </summary>
        static string T(string category, [CallerMemberName] string term = null) => LocalizationManager.GetTranslation(category + "/" + term);

        public static class AdBoost
        {
            const string C = "AdBoost";
            public static string BoostValue => T(C);
        }

        public static class Avatar
        {
            const string C = "Avatar";
            public static string ChooseDescPartner => T(C);
            public static string ChooseDescYou => T(C);
        }

        public static class Bakery
        {
            const string C = "Bakery";
            public static string BakeCount => T(C);
            public static string Flour => T(C);
            public static string Name => T(C);
        }

        public static class BattlePass
        {
            const string C = "BattlePass";
            public static string NameHigh => T(C);
            public static string NameLow => T(C);
            public static string UnitStartTitle => T(C);
            public static string UnlockedDesc => T(C);
            public static string UnlockTierConfirm => T(C);
        }

        public static class Boost
        {
            const string C = "Boost";
            public static string HarvestSpeed => T(C);
            public static string MovementSpeed => T(C);
            public static string ValueMult => T(C);
        }

        public static class Bread
        {
            const string C = "Bread";
            public static string BakerSpecial03 => T(C);
            public static string BakerSpecial05 => T(C);
        }

        public static class BuffDes
        {
            const string C = "BuffDes";
            public static string BuffAcornTipsBase => T(C);
            public static string BuffFairyGrowCrit => T(C);
            public static string BuffFairyOnVisitDropAcorn => T(C);
            public static string BuffFairyOnVisitDropFlour => T(C);
            public static string BuffFairyOnVisitDropGems => T(C);
            public static string BuffFlourTipsBase => T(C);
            public static string BuffGemsUsageBase => T(C);
            public static string BuffLanterns => T(C);
            public static string BuffOnEatStaffWork => T(C);
            public static string BuffRoomMoveSpeed => T(C);
            public static string BuffSkipAdsTixUsageBase => T(C);
            public static string BuffSpadesUsageBase => T(C);
            public static string BuffValentines => T(C);
        }

        public static class Cafe
        {
            const string C = "Cafe";
            public static string Name => T(C);
            public static string Tips => T(C);
        }

        public static class CafeRecipe_ChickenMarsala
        {
            const string C = "CafeRecipe/ChickenMarsala";
            public static string Name => T(C);
        }

        public static class CafeRecipe_PekingDuck
        {
            const string C = "CafeRecipe/PekingDuck";
            public static string Name => T(C);
        }

        public static class CafeRecipe_RoastedZucchini
        {
            const string C = "CafeRecipe/RoastedZucchini";
            public static string Name => T(C);
        }

        public static class CafeRecipe_SpaghettiBolognese
        {
            const string C = "CafeRecipe/SpaghettiBolognese";
            public static string Name => T(C);
        }

        public static class CafeRecipe_SteakFrites
        {
            const string C = "CafeRecipe/SteakFrites";
            public static string Name => T(C);
        }

        public static class CafeRecipe_TanTanMian
        {
            const string C = "CafeRecipe/TanTanMian";
            public static string Name => T(C);
        }

        public static class Camp
        {
            const string C = "Camp";
            public static string Name => T(C);
        }

        public static class Challenge
        {
            const string C = "Challenge";
            public static string DialogSubmit => T(C);
            public static string NoDecor => T(C);
            public static string OverDesc => T(C);
            public static string Success => T(C);
            public static string TagReq => T(C);
            public static string VoteThanks => T(C);
        }

        public static class Common
        {
            const string C = "Common";
            public static string AddCount => T(C);
            public static string AddPercent => T(C);
            public static string AlreadyUsed => T(C);
            public static string AreYouSure => T(C);
            public static string CannotBeUndone => T(C);
            public static string ClaimsLeft => T(C);
            public static string CollectMultiplier => T(C);
            public static string CopiedToClipboard => T(C);
            public static string Count => T(C);
            public static string CountDownNext => T(C);
            public static string CountDownNextShort => T(C);
            public static string CountOverCount => T(C);
            public static string DoubleRewards => T(C);
            public static string HoldToSpeedUp => T(C);
            public static string InProgress => T(C);
            public static string ItemMultiply => T(C);
            public static string LetsGo => T(C);
            public static string LevelMaxed => T(C);
            public static string LevelNum => T(C);
            public static string LevelNumShort => T(C);
            public static string LevelUp => T(C);
            public static string Multiplier => T(C);
            public static string MultiplyRewards => T(C);
            public static string NotEnough => T(C);
            public static string NotOwned => T(C);
            public static string Owned => T(C);
            public static string OwnedCount => T(C);
            public static string Percent => T(C);
            public static string RemoveAll => T(C);
            public static string ShowHints => T(C);
            public static string SkipAds => T(C);
            public static string SpeedUpDesc => T(C);
            public static string TimesUp => T(C);
            public static string TryAgain => T(C);
            public static string UnlocksAt => T(C);
            public static string UseTicket => T(C);
            public static string WatchAd => T(C);
            public static string WillLoseRewards => T(C);
        }

        public static class CompleteReq
        {
            const string C = "CompleteReq";
            public static string Decor => T(C);
            public static string Recipe => T(C);
            public static string Room => T(C);
            public static string Stars => T(C);
        }

        public static class DecorSlot_SanctuaryMaker1
        {
            const string C = "DecorSlot/SanctuaryMaker1";
            public static string Name => T(C);
        }

        public static class DecorSlot_SanctuaryMaker2
        {
            const string C = "DecorSlot/SanctuaryMaker2";
            public static string Name => T(C);
        }

        public static class DecorSlot_SanctuaryPotGeneric
        {
            const string C = "DecorSlot/SanctuaryPotGeneric";
            public static string Name => T(C);
        }

        public static class EndlessOffer
        {
            const string C = "EndlessOffer";
            public static string ClaimPrevious => T(C);
        }

        public static class Error
        {
            const string C = "Error";
            public static string AssetUpdateError => T(C);
            public static string InvalidOperation => T(C);
            public static string PreviouslyPurchased => T(C);
            public static string PreviouslyPurchasedDes => T(C);
            public static string TryLater => T(C);
            public static string Word => T(C);
        }

        public static class Fairy
        {
            const string C = "Fairy";
            public static string Shards => T(C);
            public static string Unlock => T(C);
            public static string UnlockReq => T(C);
            public static string UnlockReqShort => T(C);
        }

        public static class Festival
        {
            const string C = "Festival";
            public static string CurrencyDesc => T(C);
            public static string OfferCatchUpDesc => T(C);
            public static string OfferCatchUpName => T(C);
            public static string OfferSkinDesc => T(C);
        }

        public static class Festival_CookieCracker
        {
            const string C = "Festival/CookieCracker";
            public static string AddMovesCount => T(C);
            public static string HowToPlay1 => T(C);
            public static string HowToPlay2 => T(C);
            public static string HowToPlay3 => T(C);
            public static string RewardDesc0 => T(C);
            public static string RewardDesc1 => T(C);
            public static string RewardDesc2 => T(C);
        }

        public static class Festival_Easter
        {
            const string C = "Festival/Easter";
            public static string Name => T(C);
        }

        public static class Festival_Fall
        {
            const string C = "Festival/Fall";
            public static string Name => T(C);
        }

        public static class Festival_Lantern
        {
            const string C = "Festival/Lantern";
            public static string Name => T(C);
        }

        public static class Festival_MothersDay
        {
            const string C = "Festival/MothersDay";
            public static string Name => T(C);
        }

        public static class Festival_NewYear
        {
            const string C = "Festival/NewYear";
            public static string Name => T(C);
        }

        public static class Festival_Pride
        {
            const string C = "Festival/Pride";
            public static string Name => T(C);
        }

        public static class Festival_School
        {
            const string C = "Festival/School";
            public static string Name => T(C);
        }

        public static class Festival_Spooky
        {
            const string C = "Festival/Spooky";
            public static string Name => T(C);
        }

        public static class Festival_Spring
        {
            const string C = "Festival/Spring";
            public static string Name => T(C);
        }

        public static class Festival_Summer
        {
            const string C = "Festival/Summer";
            public static string Name => T(C);
        }

        public static class Festival_Valentine
        {
            const string C = "Festival/Valentine";
            public static string Name => T(C);
        }

        public static class Festival_Winter
        {
            const string C = "Festival/Winter";
            public static string Name => T(C);
        }

        public static class Filter
        {
            const string C = "Filter";
            public static string Required => T(C);
            public static string SubType => T(C);
            public static string Tag => T(C);
        }

        public static class GameError
        {
            const string C = "GameError";
            public static string NotEnoughStoryResource => T(C);
        }

        public static class Garden
        {
            const string C = "Garden";
            public static string HireMore => T(C);
            public static string LevelProgress => T(C);
            public static string UnlocksAtGarden => T(C);
            public static string UnlocksAtGardenCur => T(C);
            public static string UnlocksAtGardenNum => T(C);
            public static string UnlocksAtTotalCropLvlError => T(C);
            public static string UnlocksAtTotalCropLvlLong => T(C);
            public static string UnlocksWithEvent => T(C);
        }

        public static class gardener_legendary_globalprofitshort
        {
            const string C = "gardener/legendary/globalprofitshort";
            public static string des => T(C);
        }

        public static class Gear
        {
            const string C = "Gear";
            public static string SelectedItemCount => T(C);
            public static string SelectItems => T(C);
        }

        public static class Guest_HedgehogArtist
        {
            const string C = "Guest/HedgehogArtist";
            public static string Name => T(C);
        }

        public static class Guest_PandaGirl
        {
            const string C = "Guest/PandaGirl";
            public static string Name => T(C);
        }

        public static class Guest_ProfP
        {
            const string C = "Guest/ProfP";
            public static string Name => T(C);
        }

        public static class GuestDialog_ArtFrog
        {
            const string C = "GuestDialog/ArtFrog";
            public static string A_PromoterFamous => T(C);
            public static string B_ArtFrogWho => T(C);
            public static string C_PromoterPicasso => T(C);
            public static string D_ArtFrogForget => T(C);
            public static string E_PromoterForgetWhat => T(C);
            public static string F_ArtFrogEverything => T(C);
            public static string G_PromoterEverythingQ => T(C);
            public static string H_ArtFrogForgetToPaint => T(C);
            public static string I_ArtFrogPaintChild => T(C);
        }

        public static class GuestDialog_Beaver01
        {
            const string C = "GuestDialog/Beaver01";
            public static string A_PromoterLuck => T(C);
            public static string B_BeaverBelieveMe => T(C);
            public static string C_PromoterOldBoot => T(C);
            public static string D_BeaverGoldenDevil => T(C);
            public static string E_PromoterExclaim => T(C);
            public static string F_BeaverNoTug => T(C);
            public static string G_BeaverPacking => T(C);
            public static string H_BeaverBiggerThanBoat => T(C);
            public static string H_BeaverPull => T(C);
            public static string I_PromoterFishGone => T(C);
            public static string J_BeaverGobblin => T(C);
            public static string K_PromoterWarn => T(C);
        }

        public static class GuestDialog_CollegeBear
        {
            const string C = "GuestDialog/CollegeBear";
            public static string A_CollegeBearAcceptance => T(C);
            public static string B_ChefCongrats => T(C);
            public static string C_ChefWhatMajor => T(C);
            public static string D_CollegeBearDunno => T(C);
            public static string E_ChefHowCome => T(C);
            public static string F_CollegeBearStudyHard => T(C);
            public static string G_CollegeBearMemorized => T(C);
        }

        public static class GuestDialog_EagleScoutBun
        {
            const string C = "GuestDialog/EagleScoutBun";
            public static string A_EagleScoutIAmEagle => T(C);
            public static string B_CottonTailWorkedHard => T(C);
            public static string C_CottonTailBouquet => T(C);
            public static string D_CottonTailCongrats => T(C);
            public static string E_EagleScoutWhoRU => T(C);
        }

        public static class GuestDialog_GiraffeDev
        {
            const string C = "GuestDialog/GiraffeDev";
            public static string A_SalesmanHotDeal => T(C);
            public static string B_SalesmanTaroCakes => T(C);
            public static string C_GiraffeDevSellPens => T(C);
            public static string D_SalesmanForYouOnly => T(C);
            public static string E_GiraffeDevHoursLater => T(C);
            public static string F_GiraffeDevBestDeal => T(C);
        }

        public static class GuestDialog_Lion01
        {
            const string C = "GuestDialog/Lion01";
            public static string A_LionBookedCafe => T(C);
            public static string B_ElephantFun => T(C);
            public static string C_LionTeamFirst => T(C);
            public static string D_ElephantSlumps => T(C);
        }

        public static class GuestDialog_LlamaFancy
        {
            const string C = "GuestDialog/LlamaFancy";
            public static string A_ChefHowsDinner => T(C);
            public static string B_LlamaDelicious => T(C);
            public static string C_ChefServesDessert => T(C);
            public static string D_LlamaFumbles => T(C);
            public static string E_ChefOpenEyes => T(C);
            public static string F_LlamaSavor => T(C);
        }

        public static class GuestDialog_Rabbit01
        {
            const string C = "GuestDialog/Rabbit01";
            public static string A_Rabbit02Sobs => T(C);
            public static string B_Rabbit02Reaches => T(C);
            public static string C_Rabbit01Stop => T(C);
            public static string D_Rabbit01NotCool => T(C);
        }

        public static class GuestDialog_Shark
        {
            const string C = "GuestDialog/Shark";
            public static string A_SharkPermit => T(C);
            public static string B_ChefAllPermits => T(C);
            public static string C_PromoterNotThose => T(C);
            public static string D_SharkHoldsHand => T(C);
            public static string E_ChefNotReady => T(C);
            public static string F_ChefHandsOver => T(C);
            public static string G_ChefSaffron => T(C);
            public static string H_SharkInsult => T(C);
            public static string I_SharkAcorns => T(C);
            public static string J_SharkEats => T(C);
            public static string K_SharkSomethingElse => T(C);
            public static string L_SharkGobbles => T(C);
            public static string M_SharkForget => T(C);
            public static string N_SharkSource => T(C);
        }

        public static class GuestDialog_SoloRabbit
        {
            const string C = "GuestDialog/SoloRabbit";
            public static string A_SoloRabbitSandwichTune => T(C);
            public static string B_ChefServes => T(C);
            public static string C_ChefParty => T(C);
            public static string D_SoloRabbitOh => T(C);
            public static string E_ChefRequest => T(C);
            public static string F_SoloRabbitPay => T(C);
        }

        public static class GuestDialog_TigerGi
        {
            const string C = "GuestDialog/TigerGi";
            public static string A_TigerGiCrane => T(C);
            public static string B_TigerGiCraneBreak => T(C);
            public static string C_TigerGiTiger => T(C);
            public static string D_TigerGiTigerBreak => T(C);
            public static string E_ChefLeave => T(C);
        }

        public static class GuestDialog_TouristCottonTail
        {
            const string C = "GuestDialog/TouristCottonTail";
            public static string A_ScoutBunLitter => T(C);
            public static string B_CottonTailThoughtful => T(C);
            public static string C_ScoutBunHelpElderly => T(C);
            public static string D_CottonTailHero => T(C);
            public static string E_ScoutBunBest => T(C);
            public static string F_CottonTailModest => T(C);
        }

        public static class Guide_ChallengeHouse
        {
            const string C = "Guide/ChallengeHouse";
            public static string A_NewChallenge => T(C);
            public static string B_Theme => T(C);
            public static string C1_Rewards => T(C);
            public static string C_Rewards => T(C);
            public static string D_Requirements => T(C);
            public static string E_Share => T(C);
        }

        public static class Guide_Festival
        {
            const string C = "Guide/Festival";
            public static string A_Started => T(C);
            public static string B_SpecialGuest => T(C);
            public static string C_Rewards => T(C);
        }

        public static class Guide_MagicSchool
        {
            const string C = "Guide/MagicSchool";
            public static string Entered => T(C);
            public static string Intro => T(C);
        }

        public static class Guide_MergeIntro
        {
            const string C = "Guide/MergeIntro";
            public static string B_TapToSelect => T(C);
            public static string C_TapToSpawn => T(C);
            public static string D_MergeToUpgrade => T(C);
            public static string E_CompleteOrder => T(C);
            public static string F_Shop => T(C);
            public static string G_NewSeasonRewards => T(C);
        }

        public static class Guide_MergePopQueue
        {
            const string C = "Guide/MergePopQueue";
            public static string A_PopRewards => T(C);
            public static string B_SpawnIt => T(C);
        }

        public static class Guide_MergeSpawners
        {
            const string C = "Guide/MergeSpawners";
            public static string A_MergeSpawners => T(C);
            public static string B_Upgraded => T(C);
        }

        public static class Guide_NameChange
        {
            const string C = "Guide/NameChange";
            public static string A_NameChange => T(C);
        }

        public static class Guide_Race
        {
            const string C = "Guide/Race";
            public static string A_NewRace => T(C);
            public static string B_LevelUpPlants => T(C);
            public static string C_BestRewards => T(C);
            public static string D_FeaturedOutfits => T(C);
            public static string E_SetBonus => T(C);
            public static string F_BestCouple => T(C);
        }

        public static class GuidedTask
        {
            const string C = "GuidedTask";
            public static string BuildDecor => T(C);
            public static string BuildDecorShort => T(C);
            public static string CompleteDecorSet => T(C);
            public static string CompleteDecorSetShort => T(C);
            public static string CompleteStory => T(C);
            public static string HireStaff => T(C);
            public static string LearnRecipe => T(C);
            public static string LearnRecipeShort => T(C);
            public static string UnlockRoom => T(C);
        }

        public static class House
        {
            const string C = "House";
            public static string Decor => T(C);
            public static string GoToHouse => T(C);
            public static string HowToGetDecor => T(C);
            public static string HowToUnlockOurs => T(C);
        }

        public static class HouseDecorSubType
        {
            const string C = "HouseDecorSubType";
            public static string Floor => T(C);
            public static string Wall => T(C);
        }

        public static class IAP
        {
            const string C = "IAP";
            public static string BattlePassLow => T(C);
            public static string Discount => T(C);
            public static string LastChanceQues => T(C);
            public static string RegionUnavailable => T(C);
        }

        public static class IAP_Offer
        {
            const string C = "IAP/Offer";
            public static string BakerOffer => T(C);
            public static string BakerOfferDesc => T(C);
            public static string ChefOffer => T(C);
            public static string ChefOfferDesc => T(C);
            public static string IcebreakerOffer => T(C);
            public static string IcebreakerOfferDesc => T(C);
        }

        public static class Legal
        {
            const string C = "Legal";
            public static string OptedIn => T(C);
            public static string OptedOut => T(C);
            public static string RestartRequired => T(C);
            public static string RestartRequiredDes => T(C);
        }

        public static class LiveEvent_Easter_MiniGame
        {
            const string C = "LiveEvent/Easter/MiniGame";
            public static string RewardDesc => T(C);
        }

        public static class LiveEvent_GachaLantern
        {
            const string C = "LiveEvent/GachaLantern";
            public static string Desc => T(C);
        }

        public static class LiveEvent_GachaPlanes
        {
            const string C = "LiveEvent/GachaPlanes";
            public static string Desc => T(C);
            public static string RollAction => T(C);
        }

        public static class LiveEvent_HarvestSpice
        {
            const string C = "LiveEvent/HarvestSpice";
            public static string AddMovesCount => T(C);
            public static string HowToPlay3 => T(C);
            public static string SuperFork => T(C);
            public static string SuperForkDesc => T(C);
        }

        public static class LiveEvent_Pride
        {
            const string C = "LiveEvent/Pride";
            public static string TooltipDesc => T(C);
            public static string TooltipTitle => T(C);
        }

        public static class LiveEvent_Shared
        {
            const string C = "LiveEvent/Shared";
            public static string GuestVisitChance => T(C);
            public static string GuestVisiting => T(C);
            public static string GuestVisitNext => T(C);
            public static string GuestVisitSoon => T(C);
            public static string LastChance => T(C);
        }

        public static class LiveEvent_Spooky_MiniGame
        {
            const string C = "LiveEvent/Spooky/MiniGame";
            public static string RewardDesc => T(C);
        }

        public static class LiveEvent_Summer_MiniGame
        {
            const string C = "LiveEvent/Summer/MiniGame";
            public static string RewardDesc => T(C);
        }

        public static class LiveEvent_Valentine
        {
            const string C = "LiveEvent/Valentine";
            public static string HowToPlay3 => T(C);
        }

        public static class LootBox
        {
            const string C = "LootBox";
            public static string ChanceDesc => T(C);
            public static string ItemCount => T(C);
            public static string ItemShardDesc => T(C);
            public static string LootboxMid => T(C);
            public static string LootboxSmall => T(C);
            public static string OpenAll => T(C);
            public static string OpenCount => T(C);
            public static string OutfitItemDesc => T(C);
        }

        public static class Merge
        {
            const string C = "Merge";
            public static string BoardFull => T(C);
            public static string CurrencyDesc => T(C);
            public static string MergeEnergyDesc => T(C);
            public static string OfferStarterDesc => T(C);
            public static string OfferStarterName => T(C);
            public static string Recharging => T(C);
        }

        public static class Merge_ItemDesc_Desc
        {
            const string C = "Merge/ItemDesc/Desc";
            public static string Bubble => T(C);
            public static string Evolve => T(C);
            public static string GenCd => T(C);
            public static string Generator => T(C);
            public static string LockedVisible => T(C);
            public static string MaxLevel => T(C);
            public static string NotMaxLevel => T(C);
            public static string Resource => T(C);
            public static string Unselected => T(C);
        }

        public static class Merge_ItemDesc_Title
        {
            const string C = "Merge/ItemDesc/Title";
            public static string Unselected => T(C);
        }

        public static class Merge_ItemInfo
        {
            const string C = "Merge/ItemInfo";
            public static string Consumable => T(C);
            public static string Generator => T(C);
            public static string Item => T(C);
            public static string Resource => T(C);
        }

        public static class Merge_Items
        {
            const string C = "Merge/Items";
            public static string Desc => T(C);
        }

        public static class Merge_MagicSchool
        {
            const string C = "Merge/MagicSchool";
            public static string Name => T(C);
        }

        public static class Merge_Mermaid
        {
            const string C = "Merge/Mermaid";
            public static string Name => T(C);
        }

        public static class Offer_Perma
        {
            const string C = "Offer/Perma";
            public static string SkipItPassDesc => T(C);
        }

        public static class Outfit
        {
            const string C = "Outfit";
            public static string Desc => T(C);
            public static string Name => T(C);
        }

        public static class Perks
        {
            const string C = "Perks";
            public static string Perk_Crop_HarvestSpd => T(C);
            public static string Perk_Crop_Value => T(C);
            public static string Perk_Gardener => T(C);
            public static string Perk_MaxCoins => T(C);
            public static string Perk_MvSpd => T(C);
            public static string ValueAddTime => T(C);
            public static string ValueLevelUp => T(C);
            public static string ValueUnlocked => T(C);
        }

        public static class Pet
        {
            const string C = "Pet";
            public static string Word => T(C);
        }

        public static class Pet_Bakery
        {
            const string C = "Pet/Bakery";
            public static string Name => T(C);
        }

        public static class Pet_Cafe
        {
            const string C = "Pet/Cafe";
            public static string Name => T(C);
        }

        public static class Pet_Camp
        {
            const string C = "Pet/Camp";
            public static string Name => T(C);
        }

        public static class Pet_Crates
        {
            const string C = "Pet/Crates";
            public static string Desc => T(C);
            public static string Name => T(C);
        }

        public static class Pet_EarthOctopus
        {
            const string C = "Pet/EarthOctopus";
            public static string Name => T(C);
        }

        public static class Pet_EarthPlant
        {
            const string C = "Pet/EarthPlant";
            public static string Name => T(C);
        }

        public static class Pet_EasterCarrot
        {
            const string C = "Pet/EasterCarrot";
            public static string Name => T(C);
        }

        public static class Pet_EasterChocoBunny
        {
            const string C = "Pet/EasterChocoBunny";
            public static string Name => T(C);
        }

        public static class Pet_Event
        {
            const string C = "Pet/Event";
            public static string AdoptationLvl => T(C);
            public static string AdoptQues => T(C);
            public static string ChooseSlotQues => T(C);
            public static string EquipQues => T(C);
            public static string FullyGrown => T(C);
            public static string Name => T(C);
            public static string NextEventTooltip => T(C);
            public static string NoActive => T(C);
            public static string PetFoodCount => T(C);
            public static string RerollQues => T(C);
            public static string SkinDesc => T(C);
            public static string SkinName => T(C);
            public static string SkipOutfitConfirmation => T(C);
            public static string TrainerVisit => T(C);
        }

        public static class Pet_HarvestBunny
        {
            const string C = "Pet/HarvestBunny";
            public static string Name => T(C);
        }

        public static class Pet_HarvestButterfly
        {
            const string C = "Pet/HarvestButterfly";
            public static string Name => T(C);
        }

        public static class Pet_PrideCake
        {
            const string C = "Pet/PrideCake";
            public static string Name => T(C);
        }

        public static class Pet_PrideUnicorn
        {
            const string C = "Pet/PrideUnicorn";
            public static string Name => T(C);
        }

        public static class Pet_Sanctuary
        {
            const string C = "Pet/Sanctuary";
            public static string Name => T(C);
        }

        public static class Pet_SpookyGhost
        {
            const string C = "Pet/SpookyGhost";
            public static string Name => T(C);
        }

        public static class Pet_SpookyMummy
        {
            const string C = "Pet/SpookyMummy";
            public static string Name => T(C);
        }

        public static class Pet_SummerAxolotl
        {
            const string C = "Pet/SummerAxolotl";
            public static string Name => T(C);
        }

        public static class Pet_SummerFrog
        {
            const string C = "Pet/SummerFrog";
            public static string Name => T(C);
        }

        public static class Pet_Tower
        {
            const string C = "Pet/Tower";
            public static string InactiveLineClicked => T(C);
            public static string Line => T(C);
        }

        public static class Pet_ValentineBee
        {
            const string C = "Pet/ValentineBee";
            public static string Name => T(C);
        }

        public static class Pet_ValentineCow
        {
            const string C = "Pet/ValentineCow";
            public static string Name => T(C);
        }

        public static class Pet_WinterDuck
        {
            const string C = "Pet/WinterDuck";
            public static string Name => T(C);
        }

        public static class Pet_WinterReindeer
        {
            const string C = "Pet/WinterReindeer";
            public static string Name => T(C);
        }

        public static class Prestige
        {
            const string C = "Prestige";
            public static string ChapterTitle => T(C);
            public static string Move => T(C);
            public static string MoveTitle => T(C);
            public static string Renovate => T(C);
            public static string RenovateTitle => T(C);
        }

        public static class Promote
        {
            const string C = "Promote";
            public static string AutoPromoteAction => T(C);
            public static string CooldownDesc => T(C);
            public static string CooldownDescEnergy => T(C);
            public static string CooldownTitle => T(C);
            public static string QueueFull => T(C);
        }

        public static class Quest
        {
            const string C = "Quest";
            public static string Timer => T(C);
        }

        public static class Quests
        {
            const string C = "Quests";
            public static string CollectCoins => T(C);
            public static string CollectGold => T(C);
            public static string CropLvl => T(C);
            public static string Story => T(C);
            public static string TotalLvl => T(C);
        }

        public static class Race
        {
            const string C = "Race";
            public static string Title => T(C);
            public static string TitleRace => T(C);
        }

        public static class Race_Perks
        {
            const string C = "Race/Perks";
            public static string InstantHarvestChance => T(C);
            public static string MvSpeed => T(C);
            public static string PerfectTipChance => T(C);
            public static string RacePtsPerBox => T(C);
            public static string RacePtsPerQuest => T(C);
            public static string RacePtsPerStar => T(C);
        }

        public static class Race_Title
        {
            const string C = "Race/Title";
            public static string Alice => T(C);
            public static string BeautyBeast => T(C);
            public static string Fairy => T(C);
            public static string Fantasy => T(C);
            public static string JapanOld => T(C);
            public static string Kpop => T(C);
            public static string MagicGirl => T(C);
            public static string Masquerade => T(C);
            public static string Mermaid => T(C);
            public static string PublicServices => T(C);
            public static string Punk => T(C);
            public static string RoyalWedding => T(C);
            public static string School => T(C);
            public static string Sherlock => T(C);
            public static string Thirties => T(C);
        }

        public static class Rarity
        {
            const string C = "Rarity";
            public static string Common => T(C);
            public static string Epic => T(C);
            public static string Legendary => T(C);
            public static string Rare => T(C);
        }

        public static class Rating
        {
            const string C = "Rating";
            public static string Des => T(C);
            public static string Title => T(C);
        }

        public static class Requirement
        {
            const string C = "Requirement";
            public static string QuestCompleted => T(C);
        }

        public static class Resources
        {
            const string C = "Resources";
            public static string Acorns => T(C);
            public static string AcornTixA => T(C);
            public static string AcornTixB => T(C);
            public static string AcornTixC => T(C);
            public static string Brick => T(C);
            public static string EventTokenEarth => T(C);
            public static string EventTokenEaster => T(C);
            public static string EventTokenGenericDesc => T(C);
            public static string EventTokenHarvest => T(C);
            public static string EventTokenLantern => T(C);
            public static string EventTokenPlanes => T(C);
            public static string EventTokenPride => T(C);
            public static string EventTokenSpooky => T(C);
            public static string EventTokenSummer => T(C);
            public static string EventTokenValentine => T(C);
            public static string EventTokenWinter => T(C);
            public static string Flour => T(C);
            public static string Gems => T(C);
            public static string Nail => T(C);
            public static string Plank => T(C);
            public static string SkipAdTickets => T(C);
            public static string Spade => T(C);
            public static string Stars => T(C);
        }

        public static class Sanctuary
        {
            const string C = "Sanctuary";
            public static string BonusShardsDialog1 => T(C);
            public static string BonusShardsDialog2 => T(C);
            public static string BonusShardsDialog3 => T(C);
            public static string CraftSlotUnlock => T(C);
            public static string CraftSlotUnlockQues => T(C);
            public static string Name => T(C);
            public static string RefillItemsTitle => T(C);
        }

        public static class Settings
        {
            const string C = "Settings";
            public static string NameChangeCharCount => T(C);
            public static string NameChangeCredits => T(C);
            public static string NameChangePlaceholder => T(C);
        }

        public static class Skin
        {
            const string C = "Skin";
            public static string Shards => T(C);
            public static string Unlock => T(C);
        }

        public static class Skin_Accountant_French
        {
            const string C = "Skin/Accountant/French";
            public static string Name => T(C);
        }

        public static class Skin_Attendant_Angel
        {
            const string C = "Skin/Attendant/Angel";
            public static string Name => T(C);
        }

        public static class Skin_Chef_Gentleman
        {
            const string C = "Skin/Chef/Gentleman";
            public static string Name => T(C);
        }

        public static class Skin_Icebreaker_Flower
        {
            const string C = "Skin/Icebreaker/Flower";
            public static string Name => T(C);
        }

        public static class Skin_MamaBear
        {
            const string C = "Skin/MamaBear";
            public static string Desc => T(C);
            public static string Easter => T(C);
            public static string Fall => T(C);
            public static string Lantern => T(C);
            public static string MothersDay => T(C);
            public static string NewYear => T(C);
            public static string Pride => T(C);
            public static string School => T(C);
            public static string Spooky => T(C);
            public static string Spring => T(C);
            public static string Summer => T(C);
            public static string Valentine => T(C);
            public static string Winter => T(C);
        }

        public static class Skin_Waiter_Nutcracker
        {
            const string C = "Skin/Waiter/Nutcracker";
            public static string Name => T(C);
        }

        public static class Social
        {
            const string C = "Social";
            public static string Share => T(C);
        }

        public static class SpecialGuest_BubbleMouse
        {
            const string C = "SpecialGuest/BubbleMouse";
            public static string Result1 => T(C);
            public static string Result2 => T(C);
            public static string Result3 => T(C);
            public static string Result4 => T(C);
        }

        public static class SpecialGuest_Greed
        {
            const string C = "SpecialGuest/Greed";
            public static string Desc => T(C);
            public static string Flavor => T(C);
        }

        public static class SpecialGuest_Pride
        {
            const string C = "SpecialGuest/Pride";
            public static string Des => T(C);
            public static string Desc => T(C);
        }

        public static class SpecialGuest_StarAlpaca
        {
            const string C = "SpecialGuest/StarAlpaca";
            public static string AllTreasuresLost => T(C);
            public static string FoundAll => T(C);
            public static string TimeOut => T(C);
            public static string TimesUp => T(C);
        }

        public static class SpecialGuest_Stork
        {
            const string C = "SpecialGuest/Stork";
            public static string ChooseGift => T(C);
            public static string GiftSelected => T(C);
            public static string WatchAdDone => T(C);
        }

        public static class SpecialGuest_WheatLion
        {
            const string C = "SpecialGuest/WheatLion";
            public static string Des => T(C);
            public static string Desc => T(C);
        }

        public static class SpecialGuestDialog_BubbleMouse
        {
            const string C = "SpecialGuestDialog/BubbleMouse";
            public static string A_BubbleMouseWondrous => T(C);
            public static string B_BubbleMouseGiantWheel => T(C);
            public static string C_BubbleMousePoked => T(C);
            public static string D_BubbleGrow => T(C);
        }

        public static class SpecialGuestDialog_Earth
        {
            const string C = "SpecialGuestDialog/Earth";
            public static string A_FutureKen_WhatYear => T(C);
            public static string B_Promoter21Century => T(C);
            public static string C_FutureKen_TooLate => T(C);
            public static string D_PromoterWhat => T(C);
            public static string E_FutureKen_Cat => T(C);
            public static string F_PromoterTrash => T(C);
            public static string G_FutureKen_Metal => T(C);
            public static string H_FutureKen_Trash => T(C);
            public static string I_FutureKen_Evolve => T(C);
            public static string J_PromoterBleak => T(C);
            public static string K_FutureKen_TurningPoint => T(C);
            public static string L_FutureKen_SaveEarth => T(C);
            public static string M_PromoterDo => T(C);
            public static string N_FutureKen_LastTime => T(C);
            public static string O_FutureKen_BigCorp => T(C);
            public static string P_FutureKen_Powerless => T(C);
            public static string Q_FutureKen_StartSmall => T(C);
            public static string R_FutureKen_GoBigger => T(C);
            public static string S_FutureKen_Colllectively => T(C);
            public static string T_FutureKen_Colllectively => T(C);
        }

        public static class SpecialGuestDialog_Easter
        {
            const string C = "SpecialGuestDialog/Easter";
            public static string A_KellyCries => T(C);
            public static string B_MarryWhatsWrong => T(C);
            public static string C_MarryNoEggs => T(C);
            public static string D_MarryHoldsOut => T(C);
            public static string E_MarryPick => T(C);
            public static string F_KellyCriesMore => T(C);
            public static string G_MarryHops => T(C);
            public static string H_MarryWhatsWrong => T(C);
            public static string I_KellyPat => T(C);
            public static string J_KellySitches => T(C);
            public static string K_KellyHurt => T(C);
            public static string L_MarryNotHurt => T(C);
        }

        public static class SpecialGuestDialog_Greed
        {
            const string C = "SpecialGuestDialog/Greed";
            public static string A_GreedDances => T(C);
            public static string B_GreedFlows => T(C);
            public static string C_GreedAcornFalls => T(C);
            public static string D_ChefBows => T(C);
            public static string E_ChefBlessing => T(C);
            public static string F_AccountantWind => T(C);
        }

        public static class SpecialGuestDialog_Harvest
        {
            const string C = "SpecialGuestDialog/Harvest";
            public static string A_HumpphreySacrifices => T(C);
            public static string C_HumphreyWorms => T(C);
            public static string E_HumphreyBears => T(C);
            public static string G_HumphreyBegin => T(C);
        }

        public static class SpecialGuestDialog_LanternDragon
        {
            const string C = "SpecialGuestDialog/LanternDragon";
            public static string A_LanternDragonCries => T(C);
            public static string B_ChefWhyCry => T(C);
            public static string C_LanternDragonFestival => T(C);
            public static string D_LanternDragonMoreLanterns => T(C);
            public static string E_LanternDragonHidThem => T(C);
        }

        public static class SpecialGuestDialog_MoonRabbit
        {
            const string C = "SpecialGuestDialog/MoonRabbit";
            public static string A_PromoterFamiliar => T(C);
            public static string B_MoonRabbitNot => T(C);
            public static string C_PromoterMention => T(C);
            public static string Correct_Delightful => T(C);
            public static string Correct_Divine => T(C);
            public static string Correct_Yum => T(C);
            public static string D_MoonRabbitBrightly => T(C);
            public static string E_MoonRabbitBurger => T(C);
            public static string F_MoonRabbitSalad => T(C);
            public static string G_PromoterTrash => T(C);
            public static string Ingredients_Eclipse => T(C);
            public static string Ingredients_Eons => T(C);
            public static string Ingredients_Secret => T(C);
            public static string Nationality_Full => T(C);
            public static string Nationality_Sol => T(C);
            public static string Nationality_Strict => T(C);
            public static string Taste_Dream => T(C);
            public static string Taste_FiveStars => T(C);
            public static string Taste_SpinClass => T(C);
            public static string Wrong_Ewww => T(C);
            public static string Wrong_Nah => T(C);
            public static string Wrong_Yuck => T(C);
        }

        public static class SpecialGuestDialog_PlaneFox
        {
            const string C = "SpecialGuestDialog/PlaneFox";
            public static string A_PlaneFoxBanksRight => T(C);
            public static string B_PlaneFoxEnemySix => T(C);
            public static string C_PlaneFoxFires => T(C);
            public static string D_ChefGoingDown => T(C);
            public static string E_ChefFeints => T(C);
            public static string F_PlaneFoxLesson => T(C);
            public static string G_PlaneFoxStrawberryMilk => T(C);
        }

        public static class SpecialGuestDialog_Pride
        {
            const string C = "SpecialGuestDialog/Pride";
            public static string A_PrideStonewall => T(C);
            public static string B_ChefStepsForward => T(C);
            public static string C_PrideImperfect => T(C);
            public static string D_ChefNextStep => T(C);
        }

        public static class SpecialGuestDialog_Spooky
        {
            const string C = "SpecialGuestDialog/Spooky";
            public static string A_Frankitstein_Sad => T(C);
            public static string B_Gardener_TrickOrTreat => T(C);
            public static string C_Frankitstein => T(C);
            public static string D_Gardener_Giggles => T(C);
            public static string E_Gardener_Again => T(C);
            public static string F_Gardener_Hugs => T(C);
            public static string G_Frankitstein_BrotherLikes => T(C);
        }

        public static class SpecialGuestDialog_StarAlpaca
        {
            const string C = "SpecialGuestDialog/StarAlpaca";
            public static string A_StarAlpacaToddlers => T(C);
            public static string B_StarAlpacaRunOff => T(C);
            public static string C_StarAlpacaHoldHands => T(C);
            public static string D_StarAlpacaCart => T(C);
        }

        public static class SpecialGuestDialog_Stork
        {
            const string C = "SpecialGuestDialog/Stork";
            public static string A_StorkSwimPants => T(C);
            public static string B_StorkBook => T(C);
            public static string C_StorkIncredibleKitty => T(C);
            public static string D_ChefWrongAddress => T(C);
            public static string E_PromoterSign => T(C);
        }

        public static class SpecialGuestDialog_Summer
        {
            const string C = "SpecialGuestDialog/Summer";
            public static string A_PromoterSummer => T(C);
            public static string B_MusicianSummer => T(C);
            public static string C_MusicianMelting => T(C);
            public static string D_SummerNo => T(C);
            public static string E_SummerIMelt => T(C);
            public static string F_SummerHaveIceCream => T(C);
            public static string G_MusicianSparkle => T(C);
            public static string H_MusicianDelicious => T(C);
            public static string H_SummerHome => T(C);
            public static string I_MusicianMore => T(C);
        }

        public static class SpecialGuestDialog_Valentine
        {
            const string C = "SpecialGuestDialog/Valentine";
            public static string A_AccountantWho => T(C);
            public static string B_ChefWhatHappened => T(C);
            public static string C_AccountantRedEnv => T(C);
            public static string D_ChefLoveLetters => T(C);
            public static string E_AccountantAngry => T(C);
            public static string F_AccountantIfIFind => T(C);
            public static string G_ValentineWoof => T(C);
            public static string H_AccountantOwner => T(C);
            public static string I_ValentineWoof => T(C);
            public static string J_AccountantLost => T(C);
            public static string K_ValentineDrops => T(C);
            public static string L_ChefLitterBug => T(C);
            public static string M_ChefDeal => T(C);
            public static string N_ChefGrab => T(C);
            public static string O_AccountantSmack => T(C);
            public static string P_AccountantRubs => T(C);
            public static string Q_AccountantDrop => T(C);
            public static string R_AccountantPickup => T(C);
        }

        public static class SpecialGuestDialog_WheatLion
        {
            const string C = "SpecialGuestDialog/WheatLion";
            public static string A_WheatLionMum => T(C);
            public static string B_WheatLionFuture => T(C);
            public static string C_WheatLionProud => T(C);
            public static string D_WheatLionStandUp => T(C);
        }

        public static class SpecialGuestDialog_Winter
        {
            const string C = "SpecialGuestDialog/Winter";
            public static string A_WinterGingy => T(C);
            public static string B_WinterWhere => T(C);
            public static string C_ChefLostPet => T(C);
            public static string D_WinterSorta => T(C);
            public static string E_WinterRanOff => T(C);
            public static string F_ChefLure => T(C);
            public static string G_WinterCandies => T(C);
            public static string H_ChefLost => T(C);
            public static string I_WinterAccept => T(C);
        }

        public static class SpecType
        {
            const string C = "SpecType";
            public static string BattlePassPts => T(C);
            public static string Gems => T(C);
            public static string Gold => T(C);
            public static string Honey => T(C);
            public static string LootboxDesc => T(C);
            public static string SkipAdTix => T(C);
            public static string Voucher => T(C);
        }

        public static class SpecTypeBonus
        {
            const string C = "SpecTypeBonus";
            public static string PERK_SKIP_AD_CATEGORY => T(C);
            public static string ProductionPerMinute => T(C);
            public static string ProductionPerMinuteFraction => T(C);
            public static string STAFF_BONUS_ATTENDANT_AUTO_CHECK_IN => T(C);
        }

        public static class SpecTypeBonus_AdCategory
        {
            const string C = "SpecTypeBonus/AdCategory";
            public static string Lodge => T(C);
            public static string StaffNora => T(C);
            public static string StaffOliver => T(C);
            public static string Truck => T(C);
            public static string Windmill => T(C);
        }

        public static class Staff
        {
            const string C = "Staff";
            public static string BonusStar => T(C);
            public static string BonusTipsPerMin => T(C);
            public static string ForHire => T(C);
            public static string Locked => T(C);
            public static string PromoterAutoDesc => T(C);
            public static string PromoterAutoFlavor => T(C);
        }

        public static class Staff_Accountant
        {
            const string C = "Staff/Accountant";
            public static string BuffDes => T(C);
        }

        public static class Staff_Attendant
        {
            const string C = "Staff/Attendant";
            public static string BuffDes => T(C);
        }

        public static class Staff_Baker
        {
            const string C = "Staff/Baker";
            public static string BuffDes => T(C);
        }

        public static class Staff_Chef
        {
            const string C = "Staff/Chef";
            public static string BuffDes => T(C);
        }

        public static class Staff_Godmother
        {
            const string C = "Staff/Godmother";
            public static string BuffDes => T(C);
        }

        public static class Staff_IceBreaker
        {
            const string C = "Staff/IceBreaker";
            public static string BuffDes => T(C);
        }

        public static class Staff_Musician
        {
            const string C = "Staff/Musician";
            public static string BuffDes => T(C);
        }

        public static class Staff_Promoter
        {
            const string C = "Staff/Promoter";
            public static string BuffDes => T(C);
        }

        public static class Staff_Sailor
        {
            const string C = "Staff/Sailor";
            public static string BuffDes => T(C);
        }

        public static class Staff_Salesman
        {
            const string C = "Staff/Salesman";
            public static string BuffDes => T(C);
        }

        public static class Staff_SanctuaryMaker
        {
            const string C = "Staff/SanctuaryMaker";
            public static string BuffDes => T(C);
        }

        public static class Staff_Seer
        {
            const string C = "Staff/Seer";
            public static string BuffDes => T(C);
        }

        public static class Staff_TreasureHunter
        {
            const string C = "Staff/TreasureHunter";
            public static string BuffDes => T(C);
        }

        public static class Staff_Waiter
        {
            const string C = "Staff/Waiter";
            public static string BuffDes => T(C);
        }

        public static class StaffCategory
        {
            const string C = "StaffCategory";
            public static string Fun => T(C);
            public static string Kind => T(C);
            public static string None => T(C);
            public static string Wise => T(C);
        }

        public static class StaffDialog_Accountant_AccountantBegins
        {
            const string C = "StaffDialog/Accountant/AccountantBegins";
            public static string A_ChefHowMeet => T(C);
            public static string B_AccountantBoring => T(C);
            public static string C_ChefPlease => T(C);
            public static string D_AccountantOhOk => T(C);
            public static string E_AccountantWas => T(C);
            public static string F_AccountantHot => T(C);
            public static string G_AccountantSuitors => T(C);
            public static string H_AccountantMissing => T(C);
            public static string I_AccountantWhiskers => T(C);
            public static string J_ChefNotPopa => T(C);
            public static string K_AccountantLaughs => T(C);
            public static string L_AccountantHeWas => T(C);
            public static string M_AccountantEyes => T(C);
            public static string N_AccountantSweptMe => T(C);
            public static string O_AccountantStares => T(C);
        }

        public static class StaffDialog_Accountant_FarmTruck
        {
            const string C = "StaffDialog/Accountant/FarmTruck";
            public static string A_AccountantPong => T(C);
            public static string B_GinoWhat => T(C);
            public static string C_AccountantUseSpace => T(C);
            public static string D_GinoGetDown => T(C);
            public static string E_AccountantContinues => T(C);
        }

        public static class StaffDialog_Accountant_Lv02
        {
            const string C = "StaffDialog/Accountant/Lv02";
            public static string A_AccountantTooLong => T(C);
            public static string B_PromoterFashion => T(C);
            public static string C_AccountantPlucks => T(C);
            public static string D_PromoterOww => T(C);
            public static string E_AccountantTidy => T(C);
        }

        public static class StaffDialog_Accountant_Lv03
        {
            const string C = "StaffDialog/Accountant/Lv03";
            public static string A_AccountantNag => T(C);
            public static string B_AccountantSingleMom => T(C);
            public static string C_AccountantNineKidsNag => T(C);
            public static string D_AccountantGrandKids => T(C);
            public static string E_AccountantSmile => T(C);
        }

        public static class StaffDialog_Accountant_Lv04
        {
            const string C = "StaffDialog/Accountant/Lv04";
            public static string A_AccountantYourDad => T(C);
            public static string B_ChefPocketWatch => T(C);
            public static string C_AccountantTimeIsRight => T(C);
            public static string D_ChefPocketWhen => T(C);
            public static string E_AccountantHow => T(C);
            public static string F_AccountantSlap => T(C);
        }

        public static class StaffDialog_Accountant_Unlock
        {
            const string C = "StaffDialog/Accountant/Unlock";
            public static string A_AccountantAcornsAround => T(C);
            public static string B_ChefPickUpLater => T(C);
            public static string C_AccountantNotOnTrees => T(C);
            public static string D_ChefTheyDo => T(C);
            public static string E_ChefSigh => T(C);
        }

        public static class StaffDialog_Attendant_Lv02
        {
            const string C = "StaffDialog/Attendant/Lv02";
            public static string A_AttendantYourTent => T(C);
            public static string B_MrPWow => T(C);
            public static string C_MrPQueenBed => T(C);
            public static string D_MrPPhoto => T(C);
            public static string E_AttendantLeast => T(C);
            public static string F_AttendantAnniversary => T(C);
        }

        public static class StaffDialog_Attendant_Lv03
        {
            const string C = "StaffDialog/Attendant/Lv03";
            public static string A_CottonTailCamping => T(C);
            public static string B_AttendantRUOk => T(C);
            public static string C_CottonTailExcited => T(C);
            public static string D_CottonTailCantSleep => T(C);
            public static string E_CottonTailSameTent => T(C);
            public static string F_AttendantPolicy => T(C);
            public static string G_CottonTailFlees => T(C);
        }

        public static class StaffDialog_Attendant_Lv04
        {
            const string C = "StaffDialog/Attendant/Lv04";
            public static string A_AttendantHowWasIt => T(C);
            public static string A_AttendantInflate => T(C);
            public static string A_AttendantPeekIn => T(C);
            public static string B_LlamaFancyRestless => T(C);
            public static string C_LlamaFancyPea => T(C);
            public static string D_LlamaFancyToss => T(C);
        }

        public static class StaffDialog_Attendant_RestroomBreak
        {
            const string C = "StaffDialog/Attendant/RestroomBreak";
            public static string A_AttendantBreak => T(C);
            public static string B_ChefSure => T(C);
            public static string C_Chef5Min => T(C);
            public static string D_BearSmoke => T(C);
            public static string E_ChefErr => T(C);
            public static string F_PandaOwl => T(C);
            public static string G_ChefErr => T(C);
            public static string H_ArtistHedgehogPaintbrush => T(C);
            public static string I_ChefCant => T(C);
            public static string J_AttendantPutOut => T(C);
            public static string K_AttendantEarPlugs => T(C);
            public static string L_AttendantWhereIsPaintbrush => T(C);
        }

        public static class StaffDialog_Attendant_Snakes
        {
            const string C = "StaffDialog/Attendant/Snakes";
            public static string A_LionHelp => T(C);
            public static string B_AttendantHow => T(C);
            public static string C_LionSnake => T(C);
            public static string D_LionHides => T(C);
            public static string E_AttendantStepsIn => T(C);
            public static string F_AttendantLowersPaw => T(C);
            public static string G_LionGoodness => T(C);
            public static string H_AttendantPats => T(C);
            public static string I_AttendantMillepede => T(C);
            public static string J_AttendantLeaves => T(C);
            public static string K_AttendantExtend => T(C);
            public static string L_LionFlees => T(C);
        }

        public static class StaffDialog_Attendant_Unlock
        {
            const string C = "StaffDialog/Attendant/Unlock";
            public static string A_AttendantCount => T(C);
            public static string B_IceBreakerQuestion => T(C);
            public static string C_AttendantNothing => T(C);
            public static string D_AttendantDestroyedSnowman => T(C);
            public static string E_IceBreakerFun => T(C);
            public static string F_AttendantSigh => T(C);
        }

        public static class StaffDialog_Baker_HayBakery
        {
            const string C = "StaffDialog/Baker/HayBakery";
            public static string A_PromoterNail => T(C);
            public static string B_PromoterDone => T(C);
            public static string D_PromoterShabby => T(C);
            public static string E_PromoterStable => T(C);
            public static string F_PromoterName => T(C);
            public static string G_PromoterName => T(C);
        }

        public static class StaffDialog_Baker_Lv02
        {
            const string C = "StaffDialog/Baker/Lv02";
            public static string A_ChefHowIsIt => T(C);
            public static string C_ChefTough => T(C);
            public static string E_ChefTurnRed => T(C);
        }

        public static class StaffDialog_Baker_Lv03
        {
            const string C = "StaffDialog/Baker/Lv03";
            public static string A_BakerFunFun => T(C);
            public static string B_BakerPounds => T(C);
            public static string D_BakerJumps => T(C);
            public static string F_BakerSmile => T(C);
        }

        public static class StaffDialog_Baker_Lv04
        {
            const string C = "StaffDialog/Baker/Lv04";
            public static string A_MusicianRequest => T(C);
            public static string B_BakerGetOut => T(C);
            public static string C_MusicianWhy => T(C);
            public static string D_PromoterMaster => T(C);
            public static string E_PromoterArt => T(C);
            public static string E_PromoterMasterpiece => T(C);
        }

        public static class StaffDialog_Baker_ThreeLittlePigs
        {
            const string C = "StaffDialog/Baker/ThreeLittlePigs";
            public static string A_PromoterPigs => T(C);
            public static string C_PromoterNextSetBricks => T(C);
            public static string D_PromoterLeans => T(C);
            public static string E_PromoterLeans => T(C);
        }

        public static class StaffDialog_Baker_Unlock
        {
            const string C = "StaffDialog/Baker/Unlock";
            public static string A_PromoterBoss => T(C);
            public static string B_BakerYes => T(C);
            public static string C_PromoterDelicious => T(C);
            public static string E_PromoterPasta => T(C);
            public static string F_BakerNo => T(C);
        }

        public static class StaffDialog_Chef_GoodBoi
        {
            const string C = "StaffDialog/Chef/GoodBoi";
            public static string A_ChefWhosGoodBoi => T(C);
            public static string B_ChefScratch => T(C);
            public static string C_PromoterTruck => T(C);
            public static string D_ChefTouched => T(C);
            public static string E_ChefFarewell => T(C);
            public static string E_ChefPat => T(C);
        }

        public static class StaffDialog_Chef_Lvl02
        {
            const string C = "StaffDialog/Chef/Lvl02";
            public static string A_ChefSpatula => T(C);
            public static string B_ChefSeeWorld => T(C);
            public static string C_PromoterProud => T(C);
        }

        public static class StaffDialog_Chef_Lvl03
        {
            const string C = "StaffDialog/Chef/Lvl03";
            public static string A_ChefNewDish => T(C);
            public static string B_AccountantSauce => T(C);
            public static string C_ChefComeSit => T(C);
            public static string D_AccountantSpoonful => T(C);
            public static string E_AccountantCries => T(C);
        }

        public static class StaffDialog_Chef_Lvl04
        {
            const string C = "StaffDialog/Chef/Lvl04";
            public static string A_PromoterLikes => T(C);
            public static string B_ChefLick => T(C);
            public static string C_PromoterLickPhone => T(C);
            public static string D_ChefLickPlate => T(C);
        }

        public static class StaffDialog_Chef_RaisingKids
        {
            const string C = "StaffDialog/Chef/RaisingKids";
            public static string A_ChefIsItHard => T(C);
            public static string B_AccountantWhyAsk => T(C);
            public static string C_ChefAlessia => T(C);
            public static string D_ChefAfraid => T(C);
            public static string E_ChefGoodPopa => T(C);
            public static string F_ChefChance => T(C);
            public static string G_AccountantHearty => T(C);
            public static string H_AccountantQuestion => T(C);
            public static string I_AccountantOne => T(C);
            public static string J_AccountantNine => T(C);
            public static string K_AccountantWhatItMeans => T(C);
            public static string L_AccountantImpossible => T(C);
            public static string M_AccountantStrongWeak => T(C);
        }

        public static class StaffDialog_Chef_Unlock
        {
            const string C = "StaffDialog/Chef/Unlock";
            public static string A_ChefHaHa => T(C);
            public static string B_PromoterTequila => T(C);
            public static string C_ChefYears => T(C);
            public static string D_PromoterYears => T(C);
            public static string E_ChefFirstGuest => T(C);
            public static string F_PromoterMoldy => T(C);
        }

        public static class StaffDialog_Chocolatier_Consultation
        {
            const string C = "StaffDialog/Chocolatier/Consultation";
            public static string A_ChoclatierMadLove => T(C);
            public static string B_ChoclatierNoDiff => T(C);
            public static string C_ChoclatierShare => T(C);
            public static string D_ChoclatierPerfect => T(C);
            public static string E_ChoclatierDone => T(C);
            public static string F_Godmother => T(C);
            public static string G_ChocolatierDidntStop => T(C);
            public static string H_GodmotherRightCare => T(C);
            public static string I_GodmotherRootRot => T(C);
            public static string J_ChocolatierWhatDo => T(C);
            public static string K_GodmotherMeetCordelia => T(C);
            public static string L_GodmotherHoldHer => T(C);
            public static string M_GodmotherMistakes => T(C);
            public static string N_GodmotherAzure => T(C);
            public static string O_ChocolatierHesitates => T(C);
            public static string P_ChocolatierTry => T(C);
        }

        public static class StaffDialog_Chocolatier_Fights
        {
            const string C = "StaffDialog/Chocolatier/Fights";
            public static string A_GardenerQuestion => T(C);
            public static string B_ChocolatierYes => T(C);
            public static string C_GardenerLoveCordelia => T(C);
            public static string D_ChocolatierOfCourse => T(C);
            public static string E_GardenerShouts => T(C);
            public static string F_ChocolatierHesitates => T(C);
            public static string G_ChocolatierNotEasy => T(C);
        }

        public static class StaffDialog_Chocolatier_HugsAndKisses
        {
            const string C = "StaffDialog/Chocolatier/HugsAndKisses";
            public static string A_ChocolatierHoldsPaw => T(C);
            public static string B_ChocolatierHappy => T(C);
            public static string C_ChocolatierBecomeUnhappy => T(C);
            public static string D_ChocolatierNoPopa => T(C);
            public static string E_ConfectionerEmbrace => T(C);
            public static string F_ConfectionerSorry => T(C);
            public static string G_ChocolatierHard => T(C);
            public static string H_ConfectionerHearYou => T(C);
            public static string I_ChocolatierHolds => T(C);
        }

        public static class StaffDialog_Chocolatier_MasterChocolatier
        {
            const string C = "StaffDialog/Chocolatier/MasterChocolatier";
            public static string A_ChocolatierMaster => T(C);
            public static string B_ChocolatierWhy => T(C);
            public static string C_ChocolatierBringJoy => T(C);
            public static string D_ChocolatierGive => T(C);
            public static string E_GardenerChewArm => T(C);
            public static string F_GardenerChewLeg => T(C);
            public static string G_GardenerBest => T(C);
            public static string G_GardenerGobbles => T(C);
            public static string H_ChocolatierSmiles => T(C);
        }

        public static class StaffDialog_Chocolatier_TheConflict
        {
            const string C = "StaffDialog/Chocolatier/TheConflict";
            public static string A_ChocolatierMadeThis => T(C);
            public static string B_ChocolatierRose => T(C);
            public static string C_ConfectionerThanks => T(C);
            public static string D_ConfectionerSavours => T(C);
            public static string E_ConfectionerHint => T(C);
            public static string F_ChoclatierLikeThis => T(C);
            public static string G_ConfectionerMoreMore => T(C);
            public static string H_ChocolatierWeTalked => T(C);
            public static string I_ConfectionerMoreAcorns => T(C);
            public static string J_ChocolatierNothingElse => T(C);
        }

        public static class StaffDialog_Chocolatier_TheResolution
        {
            const string C = "StaffDialog/Chocolatier/TheResolution";
            public static string A_ChocolatierTalk => T(C);
            public static string B_ConfectionerDeny => T(C);
            public static string C_ChocolatierRelate => T(C);
            public static string D_ConfectionerDontCare => T(C);
            public static string E_ChocolatierAcknowledge => T(C);
            public static string F_ConfectionerTrueTalents => T(C);
            public static string F_ConfectionerYaWhy => T(C);
            public static string G_ChocolatierMyPopa => T(C);
            public static string H_ChocolatierHomeButNot => T(C);
            public static string I_ChocolatierUnhappyChoc => T(C);
            public static string J_ChocolatierMeetYou => T(C);
            public static string K_ChocolatierRich => T(C);
            public static string L_ChocolatierRich => T(C);
        }

        public static class StaffDialog_Confectioner_CandyDance
        {
            const string C = "StaffDialog/Confectioner/CandyDance";
            public static string A_ConfectionerPours => T(C);
            public static string B_ConfectionerDance => T(C);
            public static string C_ConfectionerWisps => T(C);
            public static string D_ConfectionerTosses => T(C);
            public static string E_ConfectionerTwirls => T(C);
            public static string F_ConfectionerPresents => T(C);
            public static string G_GardenerButterfly => T(C);
            public static string H_ConfectionerYouAsButterfly => T(C);
            public static string I_ConfectionerLeftWing => T(C);
            public static string J_ConfectionerRightWing => T(C);
            public static string K_GardenerLoveIt => T(C);
            public static string L_GardenerPutsPouch => T(C);
            public static string M_GardenerCries => T(C);
        }

        public static class StaffDialog_Confectioner_CountingLessons
        {
            const string C = "StaffDialog/Confectioner/CountingLessons";
            public static string A_GardenerMoma => T(C);
            public static string B_ConfectionerWhat => T(C);
            public static string C_GardenerPutCandy => T(C);
            public static string D_ConfectionerHowMany => T(C);
            public static string E_GardenerTen => T(C);
            public static string F_ConfectionerCountNow => T(C);
            public static string G_GardenerCounting => T(C);
            public static string H_ConfectionerGreenOnes => T(C);
            public static string I_GardenerDontCount => T(C);
            public static string J_ConfectionerWhyNot => T(C);
            public static string K_GardenerNotByYou => T(C);
        }

        public static class StaffDialog_Confectioner_HowToListen
        {
            const string C = "StaffDialog/Confectioner/HowToListen";
            public static string A_GodmotherFrustrated => T(C);
            public static string B_ConfectionerStubborn => T(C);
            public static string C_ConfectionerGoodForHer => T(C);
            public static string D_GodmotherListen => T(C);
            public static string E_ConfectionerEasy => T(C);
            public static string F_GodmotherHear => T(C);
            public static string G_GodmotherEars => T(C);
            public static string H_ConfectionerDuh => T(C);
            public static string I_GodmotherListenWithHeart => T(C);
            public static string J_GodmotherListenCouplesDont => T(C);
        }

        public static class StaffDialog_Confectioner_MasterConfectioner
        {
            const string C = "StaffDialog/Confectioner/MasterConfectioner";
            public static string A_ConfectionerMaster => T(C);
            public static string B_ConfectionerWhy => T(C);
            public static string C_ConfectionerArt => T(C);
            public static string D_ConfectionerExpression => T(C);
            public static string E_ConfectionerPerfectMedium => T(C);
            public static string F_ConfectionerHands => T(C);
            public static string G_GardenerEww => T(C);
            public static string G_GardenerPops => T(C);
            public static string H_GardenerSour => T(C);
            public static string I_GardenerLearn => T(C);
        }

        public static class StaffDialog_Confectioner_NotGoodEnough
        {
            const string C = "StaffDialog/Confectioner/NotGoodEnough";
            public static string A_GardenerQuestion => T(C);
            public static string B_ConfectionerYes => T(C);
            public static string C_GardenerLoveHer => T(C);
            public static string D_ConfectionerSometimes => T(C);
            public static string E_GardenerOtherTimes => T(C);
            public static string F_ConfectionerOtherWorld => T(C);
            public static string G_GardenerMe => T(C);
            public static string H_ConfectionerWhy => T(C);
            public static string I_GardenerNotGoodEnough => T(C);
            public static string J_GardenerEatEvenIfSour => T(C);
            public static string K_ConfectionerNoNo => T(C);
            public static string L_ConfectionerHolds => T(C);
            public static string M_ConfectionerNotYou => T(C);
            public static string N_ConfectionerSharedLove => T(C);
        }

        public static class StaffDialog_Confectioner_WhyMe
        {
            const string C = "StaffDialog/Confectioner/WhyMe";
            public static string A_ConfectionerWhyMe => T(C);
            public static string B_GodmotherCompetition => T(C);
            public static string C_GodmotherPerfect => T(C);
            public static string D_ConfectionerSameSpot => T(C);
            public static string E_GodmotherTransform => T(C);
            public static string F_ConfectionerNo => T(C);
            public static string G_GodmotherDelicious => T(C);
            public static string H_ConfectionerSuppose => T(C);
            public static string I_ConfectionerChanging => T(C);
            public static string J_ConfectionerHowToMakeCandy => T(C);
        }

        public static class StaffDialog_Gardener_CordeliaWhatIsLove
        {
            const string C = "StaffDialog/Gardener/CordeliaWhatIsLove";
            public static string B_ConfectionalLoveMagic => T(C);
            public static string C_ConfectionalFlutters => T(C);
            public static string D_GardenerNoLove => T(C);
            public static string E_GardenerNoFlutter => T(C);
            public static string F_ConfectionerButItDoes => T(C);
            public static string G_ConfectionerTickles => T(C);
            public static string H_GardenerRaces => T(C);
        }

        public static class StaffDialog_Gardener_LargeMittens
        {
            const string C = "StaffDialog/Gardener/LargeMittens";
            public static string A_GardenerExerts => T(C);
            public static string B_GardenerStrains => T(C);
            public static string C_ConfectionerHelp => T(C);
            public static string D_GardenerIDoIt => T(C);
            public static string E_GardenerICan => T(C);
            public static string F_GardenerDons => T(C);
            public static string G_GardenerHug => T(C);
            public static string H_GardenerTrips => T(C);
            public static string I_GardenerHoldsBackTears => T(C);
            public static string J_ConfectionerCome => T(C);
            public static string K_GardenerHugAll => T(C);
            public static string L_GardenerLove => T(C);
        }

        public static class StaffDialog_Gardener_Swing
        {
            const string C = "StaffDialog/Gardener/Swing";
            public static string A_GardenerHolds => T(C);
            public static string B_GardenerSwings => T(C);
            public static string C_ConfectionerDream => T(C);
            public static string D_GardenerPonder => T(C);
            public static string E_GardenerExclaims => T(C);
            public static string F_ChocolatierFather => T(C);
            public static string G_GardenerDisbelief => T(C);
        }

        public static class StaffDialog_Gardener_TwoMums
        {
            const string C = "StaffDialog/Gardener/TwoMums";
            public static string A_GardenerDontUnderstand => T(C);
            public static string B_GodmotherWhat => T(C);
            public static string C_GardenerAskMe => T(C);
            public static string C_GardenerLowVoice => T(C);
            public static string D_GardenerWeird => T(C);
            public static string E_GardenerNoPopa => T(C);
            public static string F_GardenerTwoMoma => T(C);
        }

        public static class StaffDialog_Gardener_XocoHeartFlutter
        {
            const string C = "StaffDialog/Gardener/XocoHeartFlutter";
            public static string A_GardenerTickles => T(C);
            public static string B_ChocolatierWhat => T(C);
            public static string C_GardenerTicklesHarder => T(C);
            public static string D_ChocolatierSquats => T(C);
            public static string F_GardenerCries => T(C);
            public static string G_GardenerNoFlutter => T(C);
            public static string H_GardenerNoLaughter => T(C);
            public static string I_ChocolatierOhLove => T(C);
            public static string J_ChocolatierSwirls => T(C);
            public static string K_ChocolatierSwirls => T(C);
            public static string L_ChocolatierSee => T(C);
        }

        public static class StaffDialog_Gardener_XocoWhatIsLove
        {
            const string C = "StaffDialog/Gardener/XocoWhatIsLove";
            public static string A_GardenerWhatIsLove => T(C);
            public static string B_ChocolatierLoveIsHug => T(C);
            public static string C_ChocolatierHug => T(C);
            public static string D_GardenerBigToLove => T(C);
            public static string E_ChocolatierAnyoneCan => T(C);
            public static string F_GardenerArmsShort => T(C);
            public static string G_ChocolatierBrushWhiskers => T(C);
            public static string H_ChocolatierInTime => T(C);
        }

        public static class StaffDialog_Godmother_AIIntro
        {
            const string C = "StaffDialog/Godmother/AIIntro";
            public static string A_PromoterPrays => T(C);
            public static string B_PromoterHelpMe => T(C);
            public static string C_PromoterSuperCool => T(C);
            public static string D_GodmotherAppears => T(C);
            public static string E_GodmotherChild => T(C);
            public static string F_PromoterYouAreHere => T(C);
            public static string H_GodmotherHighVolume => T(C);
            public static string I_PromoterAwe => T(C);
            public static string J_PromoterYes => T(C);
            public static string K_GodmotherLanguage => T(C);
            public static string L_PromoterNoFingers => T(C);
        }

        public static class StaffDialog_Godmother_ConsultationFee
        {
            const string C = "StaffDialog/Godmother/ConsultationFee";
            public static string B_PromoterThirdTime => T(C);
            public static string C_PromoterShouting => T(C);
            public static string D_GodmotherPleaseHold => T(C);
            public static string E_PromoterYesFinally => T(C);
            public static string F_GodmotherQueue => T(C);
            public static string G_GodmotherWaitTime => T(C);
            public static string H_PromoterGiveUp => T(C);
            public static string I_GodmotherThankYou => T(C);
            public static string J_GodmotherFees => T(C);
            public static string K_PromoterUnacceptable => T(C);
        }

        public static class StaffDialog_Godmother_DescribeProblem
        {
            const string C = "StaffDialog/Godmother/DescribeProblem";
            public static string A_GodmotherDescribe => T(C);
            public static string B_PromoterCoolGirl => T(C);
            public static string C_PromoterIntoMusic => T(C);
            public static string D_PromoterProblem => T(C);
            public static string E_PromoterReady => T(C);
            public static string F_GodmotherSorry => T(C);
            public static string G_PromoterSorryForMe => T(C);
            public static string H_GodmotherDidntCatchThat => T(C);
            public static string I_PromoterGroans => T(C);
        }

        public static class StaffDialog_Godmother_KidsTheseDays
        {
            const string C = "StaffDialog/Godmother/KidsTheseDays";
            public static string A_GodmotherQuit => T(C);
            public static string B_GodmotherHappilyEverAfter => T(C);
            public static string C_GodmotherThankYouCard => T(C);
            public static string D_GodmotherNoHappilyEverAfter => T(C);
            public static string E_GodmotherReviewBomb => T(C);
            public static string F_GodmotherLookUp => T(C);
            public static string G_GodmotherIronic => T(C);
            public static string H_GodmotherRightEffort => T(C);
        }

        public static class StaffDialog_Godmother_RealGodmother
        {
            const string C = "StaffDialog/Godmother/RealGodmother";
            public static string A_GodmotherWondering => T(C);
            public static string B_PromoterAreYouReal => T(C);
            public static string C_GodmotherYes => T(C);
            public static string D_PromoterBroken => T(C);
            public static string E_GodmotherCalmDown => T(C);
            public static string F_PromoterPatient => T(C);
            public static string G_PromoterCharged => T(C);
            public static string H_PromoterNothing => T(C);
            public static string I_GodmotherBreathe => T(C);
            public static string J_PromoterAcorns => T(C);
            public static string K_PromoterRefund => T(C);
            public static string L_PromoterSaving => T(C);
            public static string M_MusicianOliver => T(C);
            public static string N_PromoterOhErika => T(C);
            public static string O_PromoterSorry => T(C);
            public static string P_MusicianPushover => T(C);
            public static string Q_MusicianDidntKnow => T(C);
            public static string R_MusicianCharming => T(C);
        }

        public static class StaffDialog_Godmother_ThankYou
        {
            const string C = "StaffDialog/Godmother/ThankYou";
            public static string A_PromoterThankYou => T(C);
            public static string B_GodmotherScored => T(C);
            public static string C_PromoterGroupPicnic => T(C);
            public static string D_PromoterCard => T(C);
            public static string E_GodmotherRugged => T(C);
            public static string F_PromoterBlush => T(C);
            public static string G_PromoterBroke => T(C);
            public static string H_PromoterHandMade => T(C);
            public static string I_GodmotherSmiles => T(C);
            public static string J_GodmotherThankYou => T(C);
            public static string K_GodmotherKeepGoing => T(C);
        }

        public static class StaffDialog_IceBreaker_Birthday
        {
            const string C = "StaffDialog/IceBreaker/Birthday";
            public static string A_IceBreakerThreeChicks => T(C);
            public static string B_ChefPlateOrCage => T(C);
            public static string C_IceBreakerSecondThought => T(C);
            public static string D_IceBreakerHatch => T(C);
            public static string E_ChefWhy => T(C);
            public static string F_IceBreakerHatchFollow => T(C);
            public static string G_IceBreakerName => T(C);
            public static string H_IceBreakerTogether => T(C);
        }

        public static class StaffDialog_IceBreaker_Lv02
        {
            const string C = "StaffDialog/IceBreaker/Lv02";
            public static string A_IceBreakerLike => T(C);
            public static string B_IceBreakerLikeNot => T(C);
            public static string C_AttendantQuestion => T(C);
            public static string D_IceBreakerQuestion => T(C);
            public static string E_IceBreakerPlucks => T(C);
            public static string F_IceBreakerSilence => T(C);
        }

        public static class StaffDialog_IceBreaker_Lv03
        {
            const string C = "StaffDialog/IceBreaker/Lv03";
            public static string A_IceBreakerMountain => T(C);
            public static string B_AttendantEverything => T(C);
            public static string C_IceBreakerDontLikeU => T(C);
            public static string D_AttendantCries => T(C);
            public static string E_IceBreakerLoves => T(C);
        }

        public static class StaffDialog_IceBreaker_Lv04
        {
            const string C = "StaffDialog/IceBreaker/Lv04";
            public static string A_IceBreakerLook => T(C);
            public static string B_SeerBackFace => T(C);
            public static string C_SeerDigging => T(C);
            public static string D_SeerBoot => T(C);
            public static string E_IceBreakerFuture => T(C);
            public static string F_SeerStink => T(C);
        }

        public static class StaffDialog_IceBreaker_MissBalanceVersusNora
        {
            const string C = "StaffDialog/IceBreaker/MissBalanceVersusNora";
            public static string A_AccountantGetDown => T(C);
            public static string B_IceBreakerScurry => T(C);
            public static string C_IceBreakerSquirrel => T(C);
            public static string D_IceBreakerCatchIt => T(C);
            public static string E_AccountantNoDig => T(C);
            public static string F_AccountantDirty => T(C);
            public static string G_IceBreakerContinues => T(C);
            public static string H_IceBreakerFindGift => T(C);
            public static string I_AccountantDontChange => T(C);
            public static string J_IceBreakerBirthday => T(C);
            public static string K_AccountantHalfSmile => T(C);
            public static string L_AccountantNag => T(C);
        }

        public static class StaffDialog_IceBreaker_WhyCamp
        {
            const string C = "StaffDialog/IceBreaker/WhyCamp";
            public static string A_IceBreakerDoYouKnow => T(C);
            public static string B_TreasureHunterStars => T(C);
            public static string C_IceBreakerPopaMoma => T(C);
            public static string D_TreasureHunterPoints => T(C);
            public static string E_TreasureHunterNorthStar => T(C);
        }

        public static class StaffDialog_Musician_BrokenString
        {
            const string C = "StaffDialog/Musician/BrokenString";
            public static string A_MusicianTrance => T(C);
            public static string B_MusicianCrescendo => T(C);
            public static string C_MusicianBreaks => T(C);
            public static string D_MusicianBewilderment => T(C);
            public static string E_MusicianBelindaNo => T(C);
            public static string F_PromoterGotYou => T(C);
            public static string G_PromoterApplyString => T(C);
            public static string H_PromoterNew => T(C);
            public static string I_MusicianRubsEyes => T(C);
            public static string J_MusicianThankYou => T(C);
        }

        public static class StaffDialog_Musician_Confrontation
        {
            const string C = "StaffDialog/Musician/Confrontation";
            public static string A_AccountantYouLike => T(C);
            public static string B_MusicianBlushes => T(C);
            public static string C_MusicianDenial => T(C);
            public static string D_AccountantLikesYou => T(C);
            public static string E_MusicianNonsense => T(C);
            public static string F_AccountantPlucks => T(C);
            public static string G_AccountantFamily => T(C);
            public static string H_AccountantHurt => T(C);
            public static string I_MusicianI => T(C);
            public static string J_AccountantEasy => T(C);
        }

        public static class StaffDialog_Musician_Lv02
        {
            const string C = "StaffDialog/Musician/Lv02";
            public static string A_MusicianBach => T(C);
            public static string B_PromoterMJ => T(C);
            public static string C_MusicianBlasphemy => T(C);
            public static string D_PromoterBeatIt => T(C);
        }

        public static class StaffDialog_Musician_Lvl03
        {
            const string C = "StaffDialog/Musician/Lvl03";
            public static string A_ChefFull => T(C);
            public static string B_ChefFast => T(C);
            public static string C_MusicianBelinda => T(C);
            public static string D_ChefWho => T(C);
            public static string E_MusicianNoMeet => T(C);
            public static string F_MusicianCello => T(C);
        }

        public static class StaffDialog_Musician_Lvl04
        {
            const string C = "StaffDialog/Musician/Lvl04";
            public static string A_PromoterTickets => T(C);
            public static string B_MusicianThankYou => T(C);
            public static string C_MusicianTogether => T(C);
            public static string D_MusicianAccept => T(C);
            public static string E_MusicianNoWords => T(C);
        }

        public static class StaffDialog_Musician_Unlock
        {
            const string C = "StaffDialog/Musician/Unlock";
            public static string A_PromoterSweats => T(C);
            public static string B_PromoterStep => T(C);
            public static string C_PromoterCello => T(C);
            public static string D_MusicianPurrfect => T(C);
            public static string E_MusicianTremble => T(C);
            public static string F_MusicianFeel => T(C);
            public static string G_MusicianRest => T(C);
        }

        public static class StaffDialog_Promoter_AskForRaise
        {
            const string C = "StaffDialog/Promoter/AskForRaise";
            public static string A_PromoterIntro => T(C);
            public static string B_PromoterGoals => T(C);
            public static string C_PromoterRaise => T(C);
            public static string D_PromoterShutEyes => T(C);
            public static string E_MusicianGood => T(C);
        }

        public static class StaffDialog_Promoter_LetsSkate
        {
            const string C = "StaffDialog/Promoter/LetsSkate";
            public static string A_PromoterNewIdea => T(C);
            public static string B_ChefLetsHear => T(C);
            public static string C_PromoterDonsRollerSkates => T(C);
            public static string D_PromoterSkateNDine => T(C);
            public static string E_PromoterServeInSkates => T(C);
            public static string F_PromoterHelpsChef => T(C);
            public static string G_PromoterPushesGinoOff => T(C);
            public static string H_ChefErr => T(C);
            public static string I_ChefWobbles => T(C);
            public static string J_ChefDontKnow => T(C);
            public static string K_ChefCrash => T(C);
            public static string L_PromoterWince => T(C);
        }

        public static class StaffDialog_Promoter_Lv03
        {
            const string C = "StaffDialog/Promoter/Lv03";
            public static string A_PromoterOhOh => T(C);
            public static string B_PromoterGangnam => T(C);
            public static string C_ChefWhatYouDoin => T(C);
            public static string D_PromoterNewMoves => T(C);
            public static string D_PromoterTryIt => T(C);
            public static string E_ChefGoodness => T(C);
            public static string F_PromoterStickToCook => T(C);
        }

        public static class StaffDialog_Promoter_Lv04
        {
            const string C = "StaffDialog/Promoter/Lv04";
            public static string A_PromoterComeIn => T(C);
            public static string B_PromoterDelicious => T(C);
            public static string C_PromoterHotDJ => T(C);
            public static string D_PromoterThankYou => T(C);
            public static string E_PromoterThankMe => T(C);
        }

        public static class StaffDialog_Promoter_Lv05
        {
            const string C = "StaffDialog/Promoter/Lv05";
            public static string A_PromoterFlower => T(C);
            public static string B_MusicianWilt => T(C);
            public static string C_PromoterNooo => T(C);
        }

        public static class StaffDialog_Sailor_GinosPopa
        {
            const string C = "StaffDialog/Sailor/GinosPopa";
            public static string A_AccountantGinosPopa => T(C);
            public static string C_AccountantBeBack => T(C);
            public static string D_AccountantVisitPier => T(C);
            public static string E_Accountant3Years => T(C);
            public static string F_Accountant30Years => T(C);
            public static string G_AccountantGrumpy => T(C);
            public static string H_SailorIs => T(C);
            public static string I_AccountantHmph => T(C);
            public static string J_SailorIs => T(C);
            public static string K_AccountantWhat => T(C);
            public static string L_SailorIsSailor => T(C);
            public static string M_AccountantWhat => T(C);
            public static string M_SailorIsAlive => T(C);
        }

        public static class StaffDialog_Sailor_Interrogation
        {
            const string C = "StaffDialog/Sailor/Interrogation";
            public static string A_AccountantWhatDoYouMean => T(C);
            public static string C_AccountantSeenHim => T(C);
            public static string E_AccountantSeenHim => T(C);
            public static string F_AccountantDontHmph => T(C);
            public static string G_AccountantSlap => T(C);
            public static string H_AccountantRecognize => T(C);
            public static string I_AccountantYouAre => T(C);
        }

        public static class StaffDialog_Sailor_Lv02
        {
            const string C = "StaffDialog/Sailor/Lv02";
            public static string A_SharkGuestRobbery => T(C);
            public static string B_PandaGirlCries => T(C);
            public static string D_SharkGuestYou => T(C);
            public static string E_SharkGuestOperate => T(C);
            public static string F_SharkGuestFlee => T(C);
        }

        public static class StaffDialog_Sailor_Lv03
        {
            const string C = "StaffDialog/Sailor/Lv03";
            public static string A_CampingRabbitBoatRide => T(C);
            public static string C_TouristSob => T(C);
            public static string D_SailorHmphQuestion => T(C);
            public static string E_TouristNotEnough => T(C);
            public static string F_SailorFree => T(C);
        }

        public static class StaffDialog_Sailor_Lv04
        {
            const string C = "StaffDialog/Sailor/Lv04";
            public static string A_AccountantLong => T(C);
            public static string B_AccountantPluck => T(C);
            public static string C_SailorStops => T(C);
            public static string D_AccountantBlush => T(C);
        }

        public static class StaffDialog_Sailor_Unlock
        {
            const string C = "StaffDialog/Sailor/Unlock";
            public static string A_PromoterWorkTogether => T(C);
            public static string B_SailorHmph => T(C);
            public static string C_PromoterSmile => T(C);
            public static string E_ChefGiveUp => T(C);
            public static string F_PromoterCurious => T(C);
        }

        public static class StaffDialog_Salesman_BananaSplit
        {
            const string C = "StaffDialog/Salesman/BananaSplit";
            public static string A_PromoterSinking => T(C);
            public static string B_SalesmanDelicious => T(C);
            public static string C_PromoterEating => T(C);
            public static string D_SalesmanLick => T(C);
            public static string E_PromoterGoodDesign => T(C);
        }

        public static class StaffDialog_Salesman_Lvl02
        {
            const string C = "StaffDialog/Salesman/Lvl02";
            public static string A_CollegeBearWant => T(C);
            public static string B_SalesmanUsedCars => T(C);
            public static string C_CollegeBearHow => T(C);
            public static string D_SalesmanGoodAcorns => T(C);
            public static string E_CollegeBearBread => T(C);
            public static string F_SalesmanEpiphany => T(C);
            public static string G_CollegeBearFrustrated => T(C);
        }

        public static class StaffDialog_Salesman_Lvl03
        {
            const string C = "StaffDialog/Salesman/Lvl03";
            public static string A_SalesmanManyFriends => T(C);
            public static string C_SalesmanManyFriends => T(C);
            public static string E_SalesmanWhyOnlyU => T(C);
            public static string F_BakerDunno => T(C);
        }

        public static class StaffDialog_Salesman_Lvl04
        {
            const string C = "StaffDialog/Salesman/Lvl04";
            public static string A_SalesmanWrong => T(C);
            public static string B_SalesmanLikeOrNot => T(C);
            public static string C_SalesmanListen => T(C);
            public static string D_ShibaDone => T(C);
        }

        public static class StaffDialog_Salesman_SellingTickets
        {
            const string C = "StaffDialog/Salesman/SellingTickets";
            public static string A_MusicianHelpMe => T(C);
            public static string B_SalesmanOfCourse => T(C);
            public static string C_MusicianHelpSell => T(C);
            public static string D_SalesmanDone => T(C);
            public static string E_Salesman15Min => T(C);
            public static string F_SalesmanSoldOut => T(C);
            public static string G_MusicianExcited => T(C);
            public static string H_MusicianWeekLater => T(C);
            public static string I_MusicianOnlyOne => T(C);
        }

        public static class StaffDialog_Salesman_Unlock
        {
            const string C = "StaffDialog/Salesman/Unlock";
            public static string A_SalesmanBest => T(C);
            public static string B_SalesmanBestWorld => T(C);
            public static string C_CampingRabbitTakeOne => T(C);
            public static string D_SalesmanAttitude => T(C);
            public static string E_SalesmanPairs => T(C);
            public static string F_CampingRabbitGuess => T(C);
            public static string G_SalesmanDeal => T(C);
        }

        public static class StaffDialog_Seer_Lv02
        {
            const string C = "StaffDialog/Seer/Lv02";
            public static string A_SeerDrawCard => T(C);
            public static string B_SeerDrawHermit => T(C);
            public static string C_SeerVideoGames => T(C);
        }

        public static class StaffDialog_Seer_Lv03
        {
            const string C = "StaffDialog/Seer/Lv03";
            public static string A_SeerBread => T(C);
            public static string B_SeerSign => T(C);
            public static string C_SeerLove => T(C);
            public static string C_SeerTrance => T(C);
        }

        public static class StaffDialog_Seer_Lv04
        {
            const string C = "StaffDialog/Seer/Lv04";
            public static string A_SeerPalm => T(C);
            public static string B_SeerLooking4Love => T(C);
            public static string C_SeerUnconditional => T(C);
            public static string D_SeerHere4U => T(C);
        }

        public static class StaffDialog_Seer_Smore
        {
            const string C = "StaffDialog/Seer/Smore";
            public static string A_SeerStareIntoFire => T(C);
            public static string B_AttendantPuffy => T(C);
            public static string C_SeerCloudy => T(C);
            public static string D_AttendantDarkBrown => T(C);
            public static string E_SeerDarkDays => T(C);
            public static string F_AttendantPatsFondly => T(C);
            public static string G_AttendantSilly => T(C);
            public static string H_AttendantMakeSmore => T(C);
        }

        public static class StaffDialog_Seer_Unlock
        {
            const string C = "StaffDialog/Seer/Unlock";
            public static string A_SeerCrazy => T(C);
            public static string B_SeerSees => T(C);
            public static string C_SeerShinyBox => T(C);
            public static string D_SeerTap => T(C);
            public static string E_SeerCrazyToo => T(C);
        }

        public static class StaffDialog_Seer_WillISeeAlessia
        {
            const string C = "StaffDialog/Seer/WillISeeAlessia";
            public static string A_ChefAlessiaAgain => T(C);
            public static string B_SeerDrinkTea => T(C);
            public static string C_ChefYouCanRead => T(C);
            public static string D_SeerInstantTea => T(C);
            public static string E_SeerStare => T(C);
            public static string F_SeerSee => T(C);
            public static string G_ChefPurpleShadow => T(C);
            public static string H_SeerSighs => T(C);
            public static string I_ChefWhatDoesItMean => T(C);
            public static string J_SeerYouCan => T(C);
            public static string K_ChefGreat => T(C);
            public static string L_SeerDifficultChoice => T(C);
        }

        public static class StaffDialog_TreasureHunter_FindingNora
        {
            const string C = "StaffDialog/TreasureHunter/FindingNora";
            public static string A_TreasureHunterLostNFound => T(C);
            public static string B_TreasureHunterPullsNora => T(C);
            public static string C_IceBreakerHow => T(C);
            public static string D_TreasureHunterSecret => T(C);
            public static string E_TreasureHunterHandsShovel => T(C);
        }

        public static class StaffDialog_TreasureHunter_Lv02
        {
            const string C = "StaffDialog/TreasureHunter/Lv02";
            public static string A_TreasureHunterAdventure => T(C);
            public static string B_AttendantWhere => T(C);
            public static string C_TreasureHunterDark => T(C);
            public static string D_AttendantCave => T(C);
            public static string E_TreasureHunterLunch => T(C);
        }

        public static class StaffDialog_TreasureHunter_Lv03
        {
            const string C = "StaffDialog/TreasureHunter/Lv03";
            public static string A_TreasureHunterWhip => T(C);
            public static string B_TreasureHunterArgue => T(C);
            public static string C_AttendantWhat => T(C);
            public static string D_TreasureHunterStomp => T(C);
            public static string E_TreasureHunterWhippedCoffee => T(C);
        }

        public static class StaffDialog_TreasureHunter_Lv04
        {
            const string C = "StaffDialog/TreasureHunter/Lv04";
            public static string A_TreasureHunterReborn => T(C);
            public static string B_AttendantReligion => T(C);
            public static string C_TreasureHunterCave => T(C);
            public static string D_AttendantCult => T(C);
            public static string E_TreasureHunterCaving => T(C);
            public static string F_TreasureHunterSenses => T(C);
            public static string G_TreasureHunterSmell => T(C);
            public static string H_TreasureHunterDew => T(C);
            public static string I_TreasureHunterSong => T(C);
            public static string J_TreasureHunterTrulyAlive => T(C);
        }

        public static class StaffDialog_TreasureHunter_Scars
        {
            const string C = "StaffDialog/TreasureHunter/Scars";
            public static string A_SeerHugs => T(C);
            public static string B_SeerDontGo => T(C);
            public static string C_TreasureHunterKill => T(C);
            public static string D_SeerNo => T(C);
            public static string E_TreasureHunterTurns => T(C);
            public static string F_TreasureHunterScars => T(C);
        }

        public static class StaffDialog_TreasureHunter_Unlock
        {
            const string C = "StaffDialog/TreasureHunter/Unlock";
            public static string A_TreasureHunterRattle => T(C);
            public static string B_TreasureHunterFav => T(C);
            public static string C_IceBreakerSnake => T(C);
            public static string D_IceBreakerWonderful => T(C);
            public static string E_IceBreakerStew => T(C);
        }

        public static class StaffDialog_Waiter_Lv02
        {
            const string C = "StaffDialog/Waiter/Lv02";
            public static string A_WaiterTable1 => T(C);
            public static string B_WaiterTable2 => T(C);
            public static string C_WaiterTable3 => T(C);
            public static string D_ChefPicky => T(C);
            public static string E_WaiterTable4 => T(C);
            public static string F_ChefFaints => T(C);
        }

        public static class StaffDialog_Waiter_Lv03
        {
            const string C = "StaffDialog/Waiter/Lv03";
            public static string A_GiraffeDevOrder => T(C);
            public static string B_WaiterGotIt => T(C);
            public static string C_GiraffeDevChange => T(C);
            public static string D_WaiterSure => T(C);
            public static string E_GiraffeDevChangeFinal => T(C);
            public static string F_WaiterServe => T(C);
            public static string G_GiraffeDevHow => T(C);
            public static string H_WaiterWinks => T(C);
        }

        public static class StaffDialog_Waiter_Lv04
        {
            const string C = "StaffDialog/Waiter/Lv04";
            public static string A_WaiterTell => T(C);
            public static string C_WaiterMess => T(C);
            public static string E_WaiterPunish => T(C);
            public static string F_WaiterPicky => T(C);
            public static string G_ChefSmack => T(C);
            public static string H_WaiterSee => T(C);
        }

        public static class StaffDialog_Waiter_TipCulture
        {
            const string C = "StaffDialog/Waiter/TipCulture";
            public static string A_WaiterAllCustomers => T(C);
            public static string B_WaiterDontTip => T(C);
            public static string C_WaiterHalfEaten => T(C);
            public static string D_WaiterWorst => T(C);
            public static string E_WaiterPineCones => T(C);
            public static string F_WaiterWorthless => T(C);
        }

        public static class StaffDialog_Waiter_Unlock
        {
            const string C = "StaffDialog/Waiter/Unlock";
            public static string A_WaiterKnows => T(C);
            public static string B_WaiterEats => T(C);
            public static string C_ChefTable3 => T(C);
        }

        public static class StaffDialog_Waiter_YoungerSister
        {
            const string C = "StaffDialog/Waiter/YoungerSister";
            public static string A_ChefChoice => T(C);
            public static string B_ChefChooseOne => T(C);
            public static string C_WaiterRoastedZucchini => T(C);
            public static string D_ChefDidntKnow => T(C);
            public static string E_WaiterNotForMe => T(C);
            public static string F_WaiterPreparing => T(C);
            public static string G_ChefWait => T(C);
            public static string H_ChefReturn => T(C);
            public static string I_ChefTakeAll => T(C);
            public static string J_ChefCutDown => T(C);
            public static string K_WaiterThankYou => T(C);
        }

        public static class Store
        {
            const string C = "Store";
            public static string AvailableCount => T(C);
            public static string DiscountInMultiplier => T(C);
            public static string ItemAndQuantity => T(C);
            public static string SoldOut => T(C);
            public static string TabCurrency => T(C);
            public static string Title => T(C);
            public static string UseToken => T(C);
        }

        public static class Story
        {
            const string C = "Story";
            public static string StoryCompleted => T(C);
        }

        public static class Story_Chap002_DotingNora
        {
            const string C = "Story/Chap002/DotingNora";
            public static string A_Title => T(C);
            public static string B_ChefNoAlessia => T(C);
            public static string C_ChefSomewhereElse => T(C);
            public static string D_ChefDote => T(C);
            public static string D_ChefReunite => T(C);
            public static string E_Upgrade => T(C);
        }

        public static class Story_Chap002_MightyFort
        {
            const string C = "Story/Chap002/MightyFort";
            public static string A_Title => T(C);
        }

        public static class Story_Chap003_BestRoomie
        {
            const string C = "Story/Chap003/BestRoomie";
            public static string A_Title => T(C);
            public static string B_NinaMustBeGino => T(C);
            public static string C_NinaFlirt => T(C);
            public static string D_ChefErrr => T(C);
            public static string E_NinaBouncy => T(C);
            public static string F_ChefYouKnowHer => T(C);
            public static string G_ChefWhere => T(C);
            public static string H_NinaBesties => T(C);
            public static string I_NinaSorry => T(C);
            public static string J_NinaPacking => T(C);
            public static string K_NinaWantIt => T(C);
            public static string L_ChefYes => T(C);
        }

        public static class Story_Chap003_CuriousFindings
        {
            const string C = "Story/Chap003/CuriousFindings";
            public static string A_Title => T(C);
            public static string B_NinaPhew => T(C);
            public static string C_NinaReward => T(C);
            public static string D_NinaBrushes => T(C);
            public static string E_ChefThanks => T(C);
            public static string F_ChefSorts => T(C);
            public static string G_ChefMeowna => T(C);
            public static string G_ChefWhat => T(C);
            public static string H_NinaBadPainting => T(C);
            public static string I_ChefNotAny => T(C);
        }

        public static class Story_Chap003_HiddenTreasure
        {
            const string C = "Story/Chap003/HiddenTreasure";
            public static string A_Title => T(C);
            public static string B_IceBreakerWhySad => T(C);
            public static string C_ChefMissing => T(C);
            public static string D_ChefMeetStars => T(C);
            public static string E_IceBreakerDig => T(C);
            public static string F_ChefButWhere => T(C);
            public static string G_IceBreakerYanks => T(C);
            public static string H_ChefOuch => T(C);
            public static string I_IceBreakerPullAll => T(C);
            public static string J_ChefEnlightened => T(C);
            public static string K_ChefFranticDig => T(C);
            public static string L_ChefStrangeEgg => T(C);
            public static string M_ChefHairpin => T(C);
        }

        public static class Story_Chap003_IsAlessiaThief
        {
            const string C = "Story/Chap003/IsAlessiaThief";
            public static string A_Title => T(C);
            public static string B_ChefDidYouSteal => T(C);
            public static string C_ChefHardTime => T(C);
            public static string D_ChefCatWoman => T(C);
            public static string E_ChefSlap => T(C);
            public static string F_ChefTrust => T(C);
            public static string G_ChefSanctuary => T(C);
        }

        public static class Story_Chap003_LostHeirloom
        {
            const string C = "Story/Chap003/LostHeirloom";
            public static string A_Title => T(C);
            public static string B_RichmondFoodInsult => T(C);
            public static string C_ChefImpossibleMeat => T(C);
            public static string D_RichmondGood => T(C);
            public static string E_RichmondShowOff => T(C);
            public static string F_RichmondRealReason => T(C);
            public static string G_ChefTellMeMore => T(C);
            public static string H_ChefAlessiaDisppeared => T(C);
            public static string I_ChefScarletPaw => T(C);
            public static string J_RichmondHole => T(C);
            public static string K_RichmondNews => T(C);
            public static string L_RichmondAcceptance => T(C);
            public static string M_RichmondMeownaLisa => T(C);
            public static string N_RichmondStolen => T(C);
            public static string O_RichmondReplaced => T(C);
            public static string P_RichmondStolen => T(C);
            public static string Q_ChefNoThief => T(C);
            public static string R_RichmondKeys => T(C);
            public static string S_RichmondNarrowEyes => T(C);
            public static string T_RichmondSuspicious => T(C);
        }

        public static class Story_Chap003_WhatTheEgg
        {
            const string C = "Story/Chap003/WhatTheEgg";
            public static string A_Title => T(C);
            public static string B_ChefSeenThis => T(C);
            public static string C_PromoterSure => T(C);
            public static string D_ChefOfCourse => T(C);
            public static string E_ChefForCooking => T(C);
            public static string F_PromoterDontCook => T(C);
            public static string G_PromoterSheAngers => T(C);
            public static string H_ChefFairyEgg => T(C);
            public static string I_PromoterTrendy => T(C);
            public static string J_ChefLocked => T(C);
            public static string K_ChefHelp => T(C);
            public static string L_ChefUnlock => T(C);
        }

        public static class Story_Chap004_BitterSweet
        {
            const string C = "Story/Chap004/BitterSweet";
            public static string A_Title => T(C);
        }

        public static class Story_Chap004_HumptyDumpty
        {
            const string C = "Story/Chap004/HumptyDumpty";
            public static string A_Title => T(C);
        }

        public static class Story_Chap004_Pottery101
        {
            const string C = "Story/Chap004/Pottery101";
            public static string A_Title => T(C);
        }

        public static class Story_Chap004_SweetAllure
        {
            const string C = "Story/Chap004/SweetAllure";
            public static string A_Title => T(C);
        }

        public static class Story_Chap005_OliversSecret
        {
            const string C = "Story/Chap005/OliversSecret";
            public static string A_Title => T(C);
            public static string B_TwinkleBuzz => T(C);
            public static string C_Chef32Years => T(C);
            public static string D_ChefHiding => T(C);
            public static string E_PromoterLaughs => T(C);
            public static string F_PromoterNoHide => T(C);
            public static string G_TwinklerDives => T(C);
            public static string H_ChefWhat => T(C);
            public static string I_PromoterSighs => T(C);
            public static string J_PromoterHooded => T(C);
            public static string K_ChefHandwriting => T(C);
            public static string K_ChefHandwriting2 => T(C);
            public static string L_PromoterNotSure => T(C);
            public static string M_PromoterScales => T(C);
        }

        public static class Story_Chap005_PlaytimeOver
        {
            const string C = "Story/Chap005/PlaytimeOver";
            public static string A_Title => T(C);
            public static string B_SilvertailMotherIsHere => T(C);
            public static string C_SilvertailComeHome => T(C);
            public static string D_ChefMichelle => T(C);
            public static string E_SilvertailMadam => T(C);
            public static string F_ChefMissing => T(C);
            public static string G_SilvertailWhat => T(C);
            public static string H_ChefEverything => T(C);
            public static string I_SilvertailGivesUp => T(C);
            public static string J_SilvertailAudacity => T(C);
            public static string K_SilvertailAngry => T(C);
        }

        public static class Story_Chap005_Silvertail
        {
            const string C = "Story/Chap005/Silvertail";
            public static string A_Title => T(C);
            public static string B_SilvertailTsk => T(C);
            public static string C_ChefApproaches => T(C);
            public static string D_ChefGreeting => T(C);
            public static string E_ChefNeverHere => T(C);
            public static string F_SilvertailNeverHere => T(C);
            public static string G_SilvertailLastTime => T(C);
            public static string H_ChefDineIn => T(C);
            public static string I_SilvertailMeDine => T(C);
            public static string J_SilvertailBringHome => T(C);
            public static string K_SilvertailWhere => T(C);
        }

        public static class Story_Chap005_SmellOfStars
        {
            const string C = "Story/Chap005/SmellOfStars";
            public static string A_Title => T(C);
            public static string B_ChefWhatToDo => T(C);
            public static string C_ChefFoundYou => T(C);
            public static string D_ChefIdeas => T(C);
            public static string E_PromoterInterrupt => T(C);
            public static string F_TwinkleBuzzAroundPromoter => T(C);
            public static string G_PromoterEasyThere => T(C);
            public static string H_ChefSmell => T(C);
            public static string I_ChefAlessiaScent => T(C);
            public static string J_ChefHiding => T(C);
            public static string K_PromoterShifts => T(C);
            public static string L_PromoterShifts => T(C);
        }

        public static class Story_Chap006_PromisedFavor
        {
            const string C = "Story/Chap006/PromisedFavor";
            public static string A_Title => T(C);
            public static string B_ChefFavor => T(C);
            public static string C_RichmondPapaQuote => T(C);
            public static string D_RichmondSoFine => T(C);
            public static string E_ChefRequest => T(C);
            public static string E_RichmondPulls => T(C);
            public static string F_ChefCarryThisAlways => T(C);
            public static string G_RichmondReasons => T(C);
            public static string H_ChefGrabs => T(C);
            public static string I_RichmondCondition => T(C);
            public static string J_RichmondReturn => T(C);
            public static string K_RichmondRequest => T(C);
            public static string L_ChefNineLives => T(C);
            public static string M_ChefGrabsToken => T(C);
        }

        public static class Story_Chap006_RightfulOwner
        {
            const string C = "Story/Chap006/RightfulOwner";
            public static string A_RichmondBaaa => T(C);
            public static string A_Title => T(C);
            public static string B_RichmondNoBread => T(C);
            public static string C_ChefWrap => T(C);
            public static string D_RichmondWhatever => T(C);
            public static string E_ChefReturn => T(C);
            public static string F_RichmondWhy => T(C);
            public static string G_RichmondNarrows => T(C);
            public static string H_RichmondThief => T(C);
            public static string I_ChefNoThief => T(C);
            public static string J_ChefYourHelp => T(C);
        }

        public static class Story_Chap006_Smoked
        {
            const string C = "Story/Chap006/Smoked";
            public static string A_Title => T(C);
            public static string B_ChefClearName => T(C);
            public static string C_ChefWhatDoYouSmell => T(C);
            public static string D_TwinkleBuzzAround => T(C);
            public static string E_ChefSmells => T(C);
            public static string F_ChefCafeKetchup => T(C);
            public static string G_ChefMixUp => T(C);
            public static string H_TwinkleBuzzProud => T(C);
            public static string I_ChefDifference => T(C);
            public static string J_ChefAlessiaChoice => T(C);
            public static string K_TwinkleBuzzExcitedly => T(C);
            public static string L_ChefExclaim => T(C);
            public static string M_ChefExclaim => T(C);
        }

        public static class Story_Chap007_AngryLove
        {
            const string C = "Story/Chap007/AngryLove";
            public static string A_Title => T(C);
            public static string B_ChefHurl => T(C);
            public static string C_ChefWhere => T(C);
            public static string D_NinaDontKnow => T(C);
            public static string E_NinaStruggling => T(C);
            public static string F_ChefAccomplice => T(C);
            public static string G_NinaStoleHer => T(C);
            public static string H_NinaGaveHer => T(C);
            public static string I_NinaMoist => T(C);
            public static string J_NinaSoAngry => T(C);
            public static string K_ChefThatsAlessia => T(C);
            public static string K_ChefThatsBelieve => T(C);
            public static string K_ChefThenWhere => T(C);
            public static string L_NinaNight => T(C);
            public static string M_NinaStomps => T(C);
        }

        public static class Story_Chap007_BeyondGoodAndEvil
        {
            const string C = "Story/Chap007/BeyondGoodAndEvil";
            public static string B_ChefWhySoMany => T(C);
            public static string C_ChefAccuse => T(C);
            public static string D_NinaHesitates => T(C);
            public static string E_NinaSlumps => T(C);
            public static string F_ChefKidnap => T(C);
            public static string G_NinaSwear => T(C);
            public static string H_NinaRichToPoor => T(C);
            public static string I_NinaNothingBad => T(C);
        }

        public static class Story_Chap007_CuriousScent
        {
            const string C = "Story/Chap007/CuriousScent";
            public static string A_Title => T(C);
            public static string B_NinaHelps => T(C);
            public static string B_TwinkleBuzzes => T(C);
            public static string C_ChefSmokedPaprika => T(C);
            public static string D_ChefNarrows => T(C);
            public static string E_ChefSameSmell => T(C);
            public static string F_ChefCrimsonThief => T(C);
            public static string G_NinaDontKNow => T(C);
            public static string H_TwinkleDives => T(C);
            public static string I_ChefWhySoMany => T(C);
            public static string J_ChefWhoAreYou => T(C);
        }

        public static class Story_Chap007_HighTea
        {
            const string C = "Story/Chap007/HighTea";
            public static string A_Title => T(C);
            public static string B_RichmondLettuceWrap => T(C);
            public static string C_SilvertailAgrees => T(C);
            public static string D_RichmondInspired => T(C);
            public static string E_SilvertailFinePair => T(C);
            public static string F_RichmondTalented => T(C);
            public static string G_SilvertailFineSmile => T(C);
            public static string H_RichmondTalentsFrom => T(C);
            public static string I_RichmondDaddyAgree => T(C);
            public static string K_TwinkleBuzzes => T(C);
            public static string L_ChefWhispers => T(C);
        }

        public static class Story_Chap007_TheApproval
        {
            const string C = "Story/Chap007/TheApproval";
            public static string A_Title => T(C);
            public static string B_SilvertailTskTsk => T(C);
            public static string C_SilvertailFoundYet => T(C);
            public static string D_ChefDoingEverything => T(C);
            public static string E_RichmondPleasure => T(C);
            public static string F_RichmondBows => T(C);
            public static string G_SilvertailPrized => T(C);
            public static string H_SilvertailMichelle => T(C);
            public static string I_ChefKnowEachOther => T(C);
            public static string J_RichmondHead => T(C);
            public static string K_SilvertailPats => T(C);
            public static string L_SilvertailIfOnly => T(C);
        }

        public static class Time
        {
            const string C = "Time";
            public static string TimeSpan1 => T(C);
            public static string TimeSpanSeconds => T(C);
        }

        public static class Tutorial_AngryGuest
        {
            const string C = "Tutorial/AngryGuest";
            public static string Chef01 => T(C);
            public static string Chef02 => T(C);
            public static string Guide03 => T(C);
        }

        public static class Tutorial_BakeBread
        {
            const string C = "Tutorial/BakeBread";
            public static string Guide03 => T(C);
        }

        public static class Tutorial_BuildMenu
        {
            const string C = "Tutorial/BuildMenu";
            public static string A_ChefUpgradeCafe => T(C);
            public static string B_GuideBuildMenu => T(C);
        }

        public static class Tutorial_FeedBread
        {
            const string C = "Tutorial/FeedBread";
            public static string Guide03 => T(C);
        }

        public static class Tutorial_FirstCamper
        {
            const string C = "Tutorial/FirstCamper";
            public static string A_ChefCleanTent => T(C);
            public static string B_IceBreakerNotMighty => T(C);
            public static string C_IceBreakerInvite => T(C);
            public static string CampingRabbit03 => T(C);
            public static string CampingRabbit04 => T(C);
            public static string D_ChefBut => T(C);
            public static string Guide02 => T(C);
            public static string Guide05 => T(C);
            public static string I_IceBreakerEyeShine => T(C);
            public static string Icebreaker01 => T(C);
            public static string J_IceBreakerShovel => T(C);
            public static string K_ChefDig => T(C);
            public static string L_IceBreakerHunt => T(C);
            public static string M_IceBreakerUpgrade => T(C);
        }

        public static class Tutorial_FirstCandy
        {
            const string C = "Tutorial/FirstCandy";
            public static string A_ChefHeave => T(C);
            public static string B_GodmotherMamaMia => T(C);
            public static string C_GodmotherDance => T(C);
            public static string D_GodmotherHansel => T(C);
            public static string E_GodmotherThanks => T(C);
            public static string F_GodmotherHookUp => T(C);
            public static string G_ChefNoThanks => T(C);
            public static string H_GodmotherHotStuff => T(C);
            public static string I_GodmotherMachine => T(C);
            public static string J_GuideSpeedUp => T(C);
            public static string K_GuideDone => T(C);
            public static string L_GodmotherChocolate => T(C);
            public static string M_GodmotherBuild => T(C);
        }

        public static class Tutorial_FirstChoc
        {
            const string C = "Tutorial/FirstChoc";
            public static string A_GodmotherComplain => T(C);
            public static string B_GodmotherUsuallyCocoa => T(C);
            public static string C_GodmotherFree => T(C);
            public static string D_GuideSpeedUp => T(C);
        }

        public static class Tutorial_FirstClaimTruck
        {
            const string C = "Tutorial/FirstClaimTruck";
            public static string A_ChefAutomate => T(C);
            public static string B_ChefCollectTips => T(C);
            public static string C_GuideCollectAcorns => T(C);
            public static string D_ChefFullDuration => T(C);
            public static string E_ChefReminder => T(C);
        }

        public static class Tutorial_FirstClaimWindmill
        {
            const string C = "Tutorial/FirstClaimWindmill";
            public static string A_ChefThinksAlessia => T(C);
            public static string B_ChefFlourXHours => T(C);
            public static string C_ChefBuildOven => T(C);
            public static string C_GuideClaimFlour => T(C);
            public static string D_PromoterIsHungry => T(C);
        }

        public static class Tutorial_FirstGuest
        {
            const string C = "Tutorial/FirstGuest";
            public static string A_ChefDisappointed => T(C);
            public static string B_PromoterInterrupt => T(C);
            public static string C_PromoterNeedTable => T(C);
            public static string D_GuideTakeOrder => T(C);
            public static string E_ChefCollectAcorns => T(C);
            public static string Guide04 => T(C);
            public static string Guide07 => T(C);
        }

        public static class Tutorial_FirstHatchery
        {
            const string C = "Tutorial/FirstHatchery";
            public static string A_GodmotherBother => T(C);
            public static string B_GodmotherBribe => T(C);
            public static string C_GuideReq => T(C);
            public static string D_GodmotherGrowSugar => T(C);
            public static string E_GodmotherMissingPots => T(C);
            public static string F_GodmotherBuildPots => T(C);
        }

        public static class Tutorial_FirstPot
        {
            const string C = "Tutorial/FirstPot";
            public static string A_ChefNudge => T(C);
            public static string B_GodmotherGentle => T(C);
            public static string C_GodmotherSwipe => T(C);
            public static string D_GodmotherTinderDates => T(C);
            public static string E_ChefNoThanks => T(C);
            public static string F_GodmotherYourLoss => T(C);
            public static string G_GodmotherSugar => T(C);
            public static string H_GodmotherImpatient => T(C);
            public static string I_GodmotherSpeedUp => T(C);
            public static string J_GuideHarvest => T(C);
            public static string K_GodmotherCandy => T(C);
            public static string L_GodmotherBuild => T(C);
        }

        public static class Tutorial_HatchEgg
        {
            const string C = "Tutorial/HatchEgg";
            public static string A_GodmotherGoOn => T(C);
        }

        public static class Tutorial_LoginReward
        {
            const string C = "Tutorial/LoginReward";
            public static string A_MusicianQuestion => T(C);
            public static string B_PromoterAnswer => T(C);
            public static string C_MusicianMusic => T(C);
            public static string D_MusicianAboutMusic => T(C);
            public static string E_PromoterAgree => T(C);
            public static string F_MusicianHelpMe => T(C);
            public static string G_PromoterYes => T(C);
            public static string H_PromoterWait => T(C);
            public static string I_PromoterHeavy => T(C);
        }

        public static class Tutorial_OvenBakeBread
        {
            const string C = "Tutorial/OvenBakeBread";
            public static string A_ChefPreciseFlour => T(C);
            public static string B_ChefTooMuchFlour => T(C);
            public static string C_PromoterFaints => T(C);
            public static string D_ChefTooLittleFlour => T(C);
            public static string GuideMoreBread => T(C);
        }

        public static class Tutorial_OvenFeedBread
        {
            const string C = "Tutorial/OvenFeedBread";
            public static string A_ChefForceFeed => T(C);
            public static string B_PromoterDreamEat => T(C);
            public static string C_PromoterDreamSpeech => T(C);
            public static string D_ChefPuzzled => T(C);
            public static string E_GuideFeed => T(C);
            public static string F_GuideLevelRating => T(C);
        }

        public static class Tutorial_Promote
        {
            const string C = "Tutorial/Promote";
            public static string Guide02 => T(C);
            public static string Promoter01 => T(C);
        }

        public static class Tutorial_ShowLodge
        {
            const string C = "Tutorial/ShowLodge";
            public static string A_IceBreakerReq => T(C);
            public static string B_IceBreakerIndiana => T(C);
        }

        public static class Tutorial_ShowOven
        {
            const string C = "Tutorial/ShowOven";
            public static string A_ChefRequirements => T(C);
            public static string B_PromoterNoPay => T(C);
            public static string C_PromoterPleaseBread => T(C);
            public static string D_ChefPleaseUpgrade => T(C);
        }

        public static class Tutorial_ShowTent
        {
            const string C = "Tutorial/ShowTent";
            public static string A_ChefMinHelp => T(C);
        }

        public static class Tutorial_SummonFairy
        {
            const string C = "Tutorial/SummonFairy";
            public static string A_GodmotherCanSummon => T(C);
            public static string B_TwinkleAppreciate => T(C);
            public static string C_ChefAreYouHer => T(C);
            public static string D_TwinkleLoving => T(C);
            public static string E_ChefPanic => T(C);
            public static string F_ChefWhatToDo => T(C);
            public static string G_ChefSweat => T(C);
            public static string H_ChefCurse => T(C);
            public static string I_ChefKiss => T(C);
            public static string J_TwinkleAngry => T(C);
            public static string K_ChefPuzzled => T(C);
            public static string L_TwinkleFrustrate => T(C);
            public static string M_ChefNotAlessia => T(C);
            public static string N_ChefFromAlessia => T(C);
            public static string O_TwinkleAccept => T(C);
        }

        public static class Tutorial_TreasureHunt
        {
            const string C = "Tutorial/TreasureHunt";
            public static string A_ChefNail => T(C);
            public static string B_ChefUpgraded => T(C);
            public static string C_IceBreakerStartDig => T(C);
            public static string Guide04 => T(C);
            public static string Icebreaker02 => T(C);
            public static string Icebreaker03 => T(C);
            public static string Icebreaker05 => T(C);
            public static string Icebreaker06 => T(C);
        }

        public static class Tutorial_UnlockBakery
        {
            const string C = "Tutorial/UnlockBakery";
            public static string A_ChefReminiscence => T(C);
            public static string B_ChefAlessiaTaughtMe => T(C);
            public static string C_ChefOvenBroken => T(C);
        }

        public static class Tutorial_UnlockCamp
        {
            const string C = "Tutorial/UnlockCamp";
            public static string A_ChefWhereAreU => T(C);
            public static string B_IceBreakerQuestion => T(C);
            public static string C_ChefAlarm => T(C);
            public static string CampingRabbit01 => T(C);
            public static string CampingRabbit02 => T(C);
            public static string D_IceBreakerShowOff => T(C);
            public static string E_IceBreakerFort => T(C);
            public static string F_ChefDisbelief => T(C);
            public static string G_ChefDoSomething => T(C);
        }

        public static class Tutorial_UnlockRecipe
        {
            const string C = "Tutorial/UnlockRecipe";
            public static string A_ChefNewRecipe => T(C);
            public static string B_ChefGuestWants => T(C);
            public static string C_ChefServeGuest => T(C);
        }

        public static class Tutorial_UnlockSanctuary
        {
            const string C = "Tutorial/UnlockSanctuary";
            public static string A_GodmotherYawn => T(C);
            public static string B_GodmotherEverAfter => T(C);
            public static string C_GodmotherStopped => T(C);
            public static string D_ChefEgg => T(C);
            public static string E_GodmotherInspect => T(C);
            public static string F_GodmotherTrouble => T(C);
            public static string G_GodmotherIngredients => T(C);
            public static string H_ChefWhatDo => T(C);
            public static string I_GodmotherHatch => T(C);
            public static string J_GodmotherBroken => T(C);
            public static string K_GodmotherInfluencers => T(C);
            public static string L_GodmotherHint => T(C);
        }

        public static class Tutorial_UnlockSkin
        {
            const string C = "Tutorial/UnlockSkin";
            public static string Guide01 => T(C);
            public static string Guide02 => T(C);
            public static string Icebreaker03 => T(C);
            public static string Icebreaker04 => T(C);
        }

        public static class Tutorial_UseOliver
        {
            const string C = "Tutorial/UseOliver";
            public static string A_PromoterNoPay => T(C);
            public static string B_PromoterEspresso => T(C);
            public static string C_ChefKeepUpgrading => T(C);
            public static string D_ChefNextGoal => T(C);
            public static string E_ChefBetterManager => T(C);
            public static string F_ChefSalvageCafe => T(C);
            public static string Guide02 => T(C);
        }

        public static class UnlockReq
        {
            const string C = "UnlockReq";
            public static string LoginReward => T(C);
            public static string SpecialOffer => T(C);
        }

        public static class UnlockReqShort
        {
            const string C = "UnlockReqShort";
            public static string LoginReward => T(C);
            public static string ROOM => T(C);
            public static string SpecialOffer => T(C);
            public static string STARS => T(C);
        }

        public static class Word
        {
            const string C = "Word";
            public static string Back => T(C);
            public static string Bonus => T(C);
            public static string Cancel => T(C);
            public static string Claim => T(C);
            public static string Collect => T(C);
            public static string Complete => T(C);
            public static string Confirm => T(C);
            public static string Error => T(C);
            public static string Essential => T(C);
            public static string Featured => T(C);
            public static string Free => T(C);
            public static string Get => T(C);
            public static string Go => T(C);
            public static string Make => T(C);
            public static string Max => T(C);
            public static string Next => T(C);
            public static string No => T(C);
            public static string Ok => T(C);
            public static string Queue => T(C);
            public static string Quit => T(C);
            public static string Receive => T(C);
            public static string Reload => T(C);
            public static string Retry => T(C);
            public static string Start => T(C);
            public static string Stop => T(C);
            public static string Unavailable => T(C);
            public static string Unlock => T(C);
            public static string Upgrade => T(C);
            public static string Wait => T(C);
            public static string Yes => T(C);
        }
    }
}
