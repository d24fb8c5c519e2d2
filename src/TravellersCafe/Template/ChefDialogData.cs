/*
 * Supplies the chef's staff dialog as fixed data through a DialogData subclass whose constructor
 * passes one array of DialogSequence entries to the base class. Each sequence is an ordered list
 * of DialogMessage.Create calls, each giving a speaker name as a string, a bubble position and one
 * or more localized lines. Entry order in the literal sets each sequence's index, and null entries
 * take up slots like any other. All text comes from ScriptLocalization properties, evaluated once
 * when the constructor runs.
 */
namespace Miraren.TravellersCafe.Template
{
    using Miraren.TravellersCafe.View;
    using Miraren.TravellersCafe.View.Tutorial;
    using I2.Loc;

    /// <summary>
    /// Speakers are drawn from three names, "ChefStaffUnitData", "PromoterStaffUnitData" and
    /// "AccountantStaffUnitData", all unchecked string literals. Each sequence pairs the chef with
    /// exactly one other speaker, and within a sequence the same speaker may talk twice running:
    /// the chef opens the third sequence with two BOTTOM messages, and the accountant closes the
    /// fourth with two TOP messages.
    /// </summary>
    public class ChefDialogData : DialogData
    {
        /// <summary>
        /// The array has eleven entries: sequences at indices 0, 1, 3, 5, 7 and 10, nulls at 2, 4,
        /// 6, 8 and 9. Unlike the baker's array, the first two entries are both sequences, so the
        /// two arrays do not line up index for index. Message length varies widely: the goodbye
        /// sequence's opening message carries two lines and its closing one three, while the last
        /// sequence ends with the chef speaking four lines and the accountant seven, all in single
        /// DialogMessage.Create calls.
        /// </summary>
        public ChefDialogData() : base(new DialogSequence[]
        {
            DialogSequence.Create
            (
                DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.BOTTOM, ScriptLocalization.StaffDialog_Chef_Unlock.A_ChefHaHa),
                DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.TOP, ScriptLocalization.StaffDialog_Chef_Unlock.B_PromoterTequila),
                DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.BOTTOM, ScriptLocalization.StaffDialog_Chef_Unlock.C_ChefYears),
                DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.TOP, ScriptLocalization.StaffDialog_Chef_Unlock.D_PromoterYears),
                DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.BOTTOM, ScriptLocalization.StaffDialog_Chef_Unlock.E_ChefFirstGuest),
                DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.TOP, ScriptLocalization.StaffDialog_Chef_Unlock.F_PromoterMoldy)
            ),
            DialogSequence.Create
            (
                DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.BOTTOM, ScriptLocalization.StaffDialog_Chef_Lvl02.A_ChefSpatula),
                DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.BOTTOM, ScriptLocalization.StaffDialog_Chef_Lvl02.B_ChefSeeWorld),
                DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.TOP, ScriptLocalization.StaffDialog_Chef_Lvl02.C_PromoterProud)
            ),
            null,
            DialogSequence.Create
            (
                DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.BOTTOM, ScriptLocalization.StaffDialog_Chef_GoodBoi.A_ChefWhosGoodBoi, ScriptLocalization.StaffDialog_Chef_GoodBoi.B_ChefScratch),
                DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.TOP, ScriptLocalization.StaffDialog_Chef_GoodBoi.C_PromoterTruck),
                DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.BOTTOM, ScriptLocalization.StaffDialog_Chef_GoodBoi.D_ChefTouched, ScriptLocalization.StaffDialog_Chef_GoodBoi.E_ChefFarewell, ScriptLocalization.StaffDialog_Chef_GoodBoi.E_ChefPat)
            ),
            null,
            DialogSequence.Create
            (
                DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.BOTTOM, ScriptLocalization.StaffDialog_Chef_Lvl03.A_ChefNewDish),
                DialogMessage.Create("AccountantStaffUnitData", UnitSpeechBubble.Position.TOP, ScriptLocalization.StaffDialog_Chef_Lvl03.B_AccountantSauce),
                DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.BOTTOM, ScriptLocalization.StaffDialog_Chef_Lvl03.C_ChefComeSit),
                DialogMessage.Create("AccountantStaffUnitData", UnitSpeechBubble.Position.TOP, ScriptLocalization.StaffDialog_Chef_Lvl03.D_AccountantSpoonful),
                DialogMessage.Create("AccountantStaffUnitData", UnitSpeechBubble.Position.TOP, ScriptLocalization.StaffDialog_Chef_Lvl03.E_AccountantCries)
            ),
            null,
            DialogSequence.Create
            (
                DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.TOP, ScriptLocalization.StaffDialog_Chef_Lvl04.A_PromoterLikes),
                DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.BOTTOM, ScriptLocalization.StaffDialog_Chef_Lvl04.B_ChefLick),
                DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.TOP, ScriptLocalization.StaffDialog_Chef_Lvl04.C_PromoterLickPhone),
                DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.BOTTOM, ScriptLocalization.StaffDialog_Chef_Lvl04.D_ChefLickPlate)
            ),
            null,
            null,
            DialogSequence.Create
            (
                DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.BOTTOM, ScriptLocalization.StaffDialog_Chef_RaisingKids.A_ChefIsItHard),
                DialogMessage.Create("AccountantStaffUnitData", UnitSpeechBubble.Position.TOP, ScriptLocalization.StaffDialog_Chef_RaisingKids.B_AccountantWhyAsk),
                DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.BOTTOM, ScriptLocalization.StaffDialog_Chef_RaisingKids.C_ChefAlessia, ScriptLocalization.StaffDialog_Chef_RaisingKids.D_ChefAfraid, ScriptLocalization.StaffDialog_Chef_RaisingKids.E_ChefGoodPopa, ScriptLocalization.StaffDialog_Chef_RaisingKids.F_ChefChance),
                DialogMessage.Create("AccountantStaffUnitData", UnitSpeechBubble.Position.TOP, ScriptLocalization.StaffDialog_Chef_RaisingKids.G_AccountantHearty, ScriptLocalization.StaffDialog_Chef_RaisingKids.H_AccountantQuestion, ScriptLocalization.StaffDialog_Chef_RaisingKids.I_AccountantOne, ScriptLocalization.StaffDialog_Chef_RaisingKids.J_AccountantNine, ScriptLocalization.StaffDialog_Chef_RaisingKids.K_AccountantWhatItMeans, ScriptLocalization.StaffDialog_Chef_RaisingKids.L_AccountantImpossible, ScriptLocalization.StaffDialog_Chef_RaisingKids.M_AccountantStrongWeak)
            )
        })
        {
        }
    }
}
