using I2.Loc;

namespace Miraren.BattlePop.Localize
{
    /// <summary>
    /// Story text terms by key: Story_ChapNNN_Story_Line reads the term "Story_ChapNNN_Story/Line".
    /// </summary>
    public enum LocalizeKey
    {
        Story_Chap001_CampingMemory_A_Title,
        Story_Chap001_CampingMemory_B_PromoterFound,
        Story_Chap001_CampingMemory_C_ChefAnniversary,
        Story_Chap001_CampingMemory_D_ChefClearWater,
        Story_Chap001_CampingMemory_E_ChefPersonalPainting,
        Story_Chap001_CampingMemory_F_ChefPause,
        Story_Chap001_CampingMemory_G_ChefEyeWide,
        Story_Chap001_CampingMemory_H_ChefGenius,
        Story_Chap001_CampingMemory_I_ChefReminder,
        Story_Chap001_CampingMemory_J_ChefGoal,
        Story_Chap001_CampingMemory_K_ChefUnlock,
        Story_Chap001_IsAlessiaHomeless_A_Title,
        Story_Chap001_IsAlessiaHomeless_B_ChefTruth,
        Story_Chap001_IsAlessiaHomeless_C_ChefNoSchool,
        Story_Chap001_IsAlessiaHomeless_D_ChefWhereAreU,
        Story_Chap001_IsAlessiaHomeless_E_ChefTears,
        Story_Chap001_IsAlessiaHomeless_F_ChefHomeless,
        Story_Chap001_IsAlessiaHomeless_G_ChefFindHer,
        Story_Chap001_IsAlessiaHomeless_H_ChefReminder,
        Story_Chap001_IsAlessiaHomeless_I_ChefQuestion,
        Story_Chap001_MeetMeMaybe_A_Title,
        Story_Chap001_MeetMeMaybe_B_PromoterNewLetter,
        Story_Chap001_MeetMeMaybe_C_ChefRips,
        Story_Chap001_MeetMeMaybe_D_ChefFool,
        Story_Chap001_MeetMeMaybe_E_ChefHint,
        Story_Chap001_RichmondIntro_A_Title,
        Story_Chap001_RichmondIntro_B_RichmondGoodNews,
        Story_Chap001_RichmondIntro_C_RichmondWandering,
        Story_Chap001_RichmondIntro_D_ChefMissions,
        Story_Chap001_RichmondIntro_E_ChefHere,
        Story_Chap001_RichmondIntro_F_RichmondLuck,
        Story_Chap001_RichmondIntro_G_ChefKid01,
        Story_Chap001_RichmondIntro_H_ChefKid02,
        Story_Chap001_RichmondIntro_I_ChefAlessia,
        Story_Chap001_RichmondIntro_I_RichmondThankYou,
        Story_Chap002_AdventureLodge_A_Title,
        Story_Chap002_CrimsonMoon_A_Title,
        Story_Chap002_CrimsonMoon_B_RichmondRemember,
        Story_Chap002_CrimsonMoon_D_RichmondFirstSemester,
        Story_Chap002_CrimsonMoon_E_RichmondMyGenerosity,
        Story_Chap002_CrimsonMoon_F_RichmondRejected,
        Story_Chap002_CrimsonMoon_G_RichmondDisappeared,
    }

    public static class LocalizeKeyExtensions
    {
        /// <summary>
        /// The key's text: the first three parts of its name are the term's group, the rest its name.
        /// </summary>
        public static string GetText(this LocalizeKey key)
        {
            string name = key.ToString();
            int split = -1;
            for (int i = 0; i < 3 && split + 1 < name.Length; i++)
            {
                int next = name.IndexOf('_', split + 1);
                if (next < 0)
                {
                    return LocalizationManager.GetTranslation(name);
                }
                split = next;
            }
            return LocalizationManager.GetTranslation(name.Substring(0, split) + "/" + name.Substring(split + 1));
        }
    }
}
