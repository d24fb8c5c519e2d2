/*
 * Holds the attendant's scripted conversations as fixed data, built in one constructor call and
 * handed to the DialogData base. Each conversation is a DialogSequence of DialogMessages, kept in
 * the order they are listed. Each message names a unit data key as a plain string, picks a speech
 * bubble side, and carries one or more StringParamLoc lines. The text comes from properties of I2
 * Localization's generated ScriptLocalization class. Nothing is computed here: a change to the
 * dialog is a change to the argument list below.
 */
namespace Miraren.TravellersCafe.Template
{
    using I2.Loc;
    using Miraren.TravellersCafe.View;
    using Miraren.TravellersCafe.View.Tutorial;

    /// <summary>
    /// Adds no members or behaviour of its own; all of its content reaches DialogData through the
    /// base constructor call. Every instance therefore holds the same dialog. Speaker keys such as
    /// "AttendantStaffUnitData" are string literals, so the compiler does not check them, and a
    /// misspelt key is not reported at build time.
    /// </summary>
    public class AttendantDialogData : DialogData
    {
        /// <summary>
        /// The base gets twelve arguments in this order: the Unlock sequence, null, Lv02, null,
        /// Lv03, null, Lv04, null, Snakes, null, null, RestroomBreak. Only their position ties each
        /// sequence to its slot in DialogData. Removing one of the nulls would move every later
        /// sequence one slot earlier. For example, dropping the first null would put Lv02 where
        /// Unlock's neighbour null was. Several lines in one DialogMessage stay with a single
        /// speaker and bubble, as in Lv02's three MrP lines. The bubble side is set for each
        /// message, not for each speaker. The attendant is on the right in the first five
        /// sequences. In RestroomBreak the attendant starts on the left, and its last three
        /// messages go left, right, left. Those last three messages also give StringParamLoc a
        /// second argument, the localized name of a guest, besides the text entry.
        /// </summary>
        public AttendantDialogData() : base(
            DialogSequence.Create(
                DialogMessage.Create(
                    "AttendantStaffUnitData", UnitSpeechBubble.Position.Right,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Unlock.A_AttendantCount)),
                DialogMessage.Create(
                    "IcebreakerStaffUnitData", UnitSpeechBubble.Position.Left,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Unlock.B_IceBreakerQuestion)),
                DialogMessage.Create(
                    "AttendantStaffUnitData", UnitSpeechBubble.Position.Right,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Unlock.C_AttendantNothing),
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Unlock.D_AttendantDestroyedSnowman)),
                DialogMessage.Create(
                    "IcebreakerStaffUnitData", UnitSpeechBubble.Position.Left,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Unlock.E_IceBreakerFun)),
                DialogMessage.Create(
                    "AttendantStaffUnitData", UnitSpeechBubble.Position.Right,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Unlock.F_AttendantSigh))
            ),
            null,
            DialogSequence.Create(
                DialogMessage.Create(
                    "AttendantStaffUnitData", UnitSpeechBubble.Position.Right,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Lv02.A_AttendantYourTent)),
                DialogMessage.Create(
                    "MrPGuestUnitData", UnitSpeechBubble.Position.Left,
                    new StringParamLoc( ScriptLocalization.StaffDialog_Attendant_Lv02.B_MrPWow),
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Lv02.C_MrPQueenBed),
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Lv02.D_MrPPhoto)),
                DialogMessage.Create(
                    "AttendantStaffUnitData", UnitSpeechBubble.Position.Right,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Lv02.E_AttendantLeast),
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Lv02.F_AttendantAnniversary))
            ),
            null,
            DialogSequence.Create(
                DialogMessage.Create(
                    "TouristCottonTailGuestUnitData", UnitSpeechBubble.Position.Left,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Lv03.A_CottonTailCamping)),
                DialogMessage.Create(
                    "AttendantStaffUnitData", UnitSpeechBubble.Position.Right,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Lv03.B_AttendantRUOk)),
                DialogMessage.Create(
                    "TouristCottonTailGuestUnitData", UnitSpeechBubble.Position.Left,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Lv03.C_CottonTailExcited),
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Lv03.D_CottonTailCantSleep),
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Lv03.E_CottonTailSameTent)),
                DialogMessage.Create(
                    "AttendantStaffUnitData", UnitSpeechBubble.Position.Right,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Lv03.F_AttendantPolicy)),
                DialogMessage.Create(
                    "TouristCottonTailGuestUnitData", UnitSpeechBubble.Position.Left,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Lv03.G_CottonTailFlees))
            ),
            null,
            DialogSequence.Create(
                DialogMessage.Create(
                    "AttendantStaffUnitData", UnitSpeechBubble.Position.Right,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Lv04.A_AttendantHowWasIt)),
                DialogMessage.Create(
                    "LlamaFancyGuestUnitData", UnitSpeechBubble.Position.Left,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Lv04.B_LlamaFancyRestless),
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Lv04.C_LlamaFancyPea),
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Lv04.D_LlamaFancyToss)),
                DialogMessage.Create(
                    "AttendantStaffUnitData", UnitSpeechBubble.Position.Right,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Lv04.A_AttendantPeekIn),
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Lv04.A_AttendantInflate))
            ),
            null,
            DialogSequence.Create(
                DialogMessage.Create(
                    "Lion01GuestUnitData", UnitSpeechBubble.Position.Left,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Snakes.A_LionHelp)),
                DialogMessage.Create(
                    "AttendantStaffUnitData", UnitSpeechBubble.Position.Right,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Snakes.B_AttendantHow)),
                DialogMessage.Create(
                    "Lion01GuestUnitData", UnitSpeechBubble.Position.Left,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Snakes.C_LionSnake),
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Snakes.D_LionHides)),
                DialogMessage.Create(
                    "AttendantStaffUnitData", UnitSpeechBubble.Position.Right,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Snakes.E_AttendantStepsIn),
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Snakes.F_AttendantLowersPaw)),
                DialogMessage.Create(
                    "Lion01GuestUnitData", UnitSpeechBubble.Position.Left,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Snakes.G_LionGoodness)),
                DialogMessage.Create(
                    "AttendantStaffUnitData", UnitSpeechBubble.Position.Right,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Snakes.H_AttendantPats),
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Snakes.I_AttendantMillepede),
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Snakes.J_AttendantLeaves),
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Snakes.K_AttendantExtend)),
                DialogMessage.Create(
                    "Lion01GuestUnitData", UnitSpeechBubble.Position.Left,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_Snakes.L_LionFlees))
                ),
            null,
            null,
            DialogSequence.Create(
                DialogMessage.Create(
                    "AttendantStaffUnitData", UnitSpeechBubble.Position.Left,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_RestroomBreak.A_AttendantBreak)),
                DialogMessage.Create(
                    "ChefStaffUnitData", UnitSpeechBubble.Position.Right,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_RestroomBreak.B_ChefSure),
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_RestroomBreak.C_Chef5Min)),
                DialogMessage.Create(
                    "ProfPGuestUnitData", UnitSpeechBubble.Position.Left,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_RestroomBreak.D_BearSmoke)),
                DialogMessage.Create(
                    "ChefStaffUnitData", UnitSpeechBubble.Position.Right,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_RestroomBreak.E_ChefErr)),
                DialogMessage.Create(
                    "PandaGirlGuestUnitData", UnitSpeechBubble.Position.Left,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_RestroomBreak.F_PandaOwl)),
                DialogMessage.Create(
                    "ChefStaffUnitData", UnitSpeechBubble.Position.Right,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_RestroomBreak.G_ChefErr)),
                DialogMessage.Create(
                    "HedgehogArtistGuestUnitData", UnitSpeechBubble.Position.Left,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_RestroomBreak.H_ArtistHedgehogPaintbrush)),
                DialogMessage.Create(
                    "ChefStaffUnitData", UnitSpeechBubble.Position.Right,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_RestroomBreak.I_ChefCant)),
                DialogMessage.Create(
                    "AttendantStaffUnitData", UnitSpeechBubble.Position.Left,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_RestroomBreak.J_AttendantPutOut, ScriptLocalization.Guest_ProfP.Name)),
                DialogMessage.Create(
                    "AttendantStaffUnitData", UnitSpeechBubble.Position.Right,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_RestroomBreak.K_AttendantEarPlugs, ScriptLocalization.Guest_PandaGirl.Name)),
                DialogMessage.Create(
                    "AttendantStaffUnitData", UnitSpeechBubble.Position.Left,
                    new StringParamLoc(ScriptLocalization.StaffDialog_Attendant_RestroomBreak.L_AttendantWhereIsPaintbrush, ScriptLocalization.Guest_HedgehogArtist.Name))
            )
        )
        {}
    }
}
