/*
 * Supplies the baker's staff dialog as fixed data: a DialogData subclass whose only code is a
 * constructor handing the base class one array of DialogSequence entries. Each sequence is a run
 * of DialogMessage.Create calls, and each call names a speaker by string, picks a speech bubble
 * position and gives one or more localized lines. The array literal fixes every entry's index, so
 * inserting or removing an entry, null or not, shifts the index of everything after it. The
 * ScriptLocalization properties are read when an instance is constructed, so the stored text is
 * whatever those getters return at that moment.
 */
namespace Miraren.TravellersCafe.Template
{
    using Miraren.TravellersCafe.View;
    using Miraren.TravellersCafe.View.Tutorial;
    using I2.Loc;

    /// <summary>
    /// Several lines are reused: StaffDialog_Baker_Unlock.B_BakerYes appears in the first three
    /// sequences and F_BakerNo in the first two, the fourth sequence borrows Bread.BakerSpecial03
    /// and BakerSpecial05, and the fifth repeats A_BakerFunFun three times. Editing one of those
    /// translations therefore changes every message that uses it. Speaker names such as
    /// "BakerStaffUnitData" are plain string literals, so the compiler cannot catch a misspelt one.
    /// </summary>
    public class BakerDialogData : DialogData
    {
        /// <summary>
        /// Builds a twelve-entry array and passes it straight to DialogData, with sequences at
        /// indices 0, 2, 4, 6, 8 and 11 and nulls at 1, 3, 5, 7, 9 and 10, so the last sequence
        /// follows two nulls in a row. Bubble positions are set per message, not per speaker: the
        /// promoter is TOP in the first sequence but BOTTOM in the next two, and in the fifth only
        /// the baker speaks, alternating BOTTOM and TOP. A message with several lines, such as the
        /// promoter's four in the second sequence, passes them all to one DialogMessage.Create
        /// call.
        /// </summary>
        public BakerDialogData() : base(new DialogSequence[]
        {
            DialogSequence.Create
            (
                DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.TOP, ScriptLocalization.StaffDialog_Baker_Unlock.A_PromoterBoss),
                DialogMessage.Create("BakerStaffUnitData", UnitSpeechBubble.Position.BOTTOM, ScriptLocalization.StaffDialog_Baker_Unlock.B_BakerYes),
                DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.TOP, ScriptLocalization.StaffDialog_Baker_Unlock.C_PromoterDelicious),
                DialogMessage.Create("BakerStaffUnitData", UnitSpeechBubble.Position.BOTTOM, ScriptLocalization.StaffDialog_Baker_Unlock.B_BakerYes),
                DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.TOP, ScriptLocalization.StaffDialog_Baker_Unlock.E_PromoterPasta),
                DialogMessage.Create("BakerStaffUnitData", UnitSpeechBubble.Position.BOTTOM, ScriptLocalization.StaffDialog_Baker_Unlock.F_BakerNo)
            ),
            null,
            DialogSequence.Create
            (
                DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.BOTTOM, ScriptLocalization.StaffDialog_Baker_HayBakery.A_PromoterNail, ScriptLocalization.StaffDialog_Baker_HayBakery.B_PromoterDone),
                DialogMessage.Create("BakerStaffUnitData", UnitSpeechBubble.Position.TOP, ScriptLocalization.StaffDialog_Baker_Unlock.B_BakerYes),
                DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.BOTTOM, ScriptLocalization.StaffDialog_Baker_HayBakery.D_PromoterShabby, ScriptLocalization.StaffDialog_Baker_HayBakery.E_PromoterStable, ScriptLocalization.StaffDialog_Baker_HayBakery.F_PromoterName, ScriptLocalization.StaffDialog_Baker_HayBakery.G_PromoterName),
                DialogMessage.Create("BakerStaffUnitData", UnitSpeechBubble.Position.TOP, ScriptLocalization.StaffDialog_Baker_Unlock.F_BakerNo)
            ),
            null,
            DialogSequence.Create
            (
                DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.BOTTOM, ScriptLocalization.StaffDialog_Baker_ThreeLittlePigs.A_PromoterPigs),
                DialogMessage.Create("BakerStaffUnitData", UnitSpeechBubble.Position.TOP, ScriptLocalization.StaffDialog_Baker_Unlock.B_BakerYes),
                DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.BOTTOM, ScriptLocalization.StaffDialog_Baker_ThreeLittlePigs.C_PromoterNextSetBricks, ScriptLocalization.StaffDialog_Baker_ThreeLittlePigs.D_PromoterLeans, ScriptLocalization.StaffDialog_Baker_ThreeLittlePigs.E_PromoterLeans)
            ),
            null,
            DialogSequence.Create
            (
                DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.BOTTOM, ScriptLocalization.StaffDialog_Baker_Lv02.A_ChefHowIsIt),
                DialogMessage.Create("BakerStaffUnitData", UnitSpeechBubble.Position.TOP, ScriptLocalization.Bread.BakerSpecial03),
                DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.BOTTOM, ScriptLocalization.StaffDialog_Baker_Lv02.C_ChefTough),
                DialogMessage.Create("BakerStaffUnitData", UnitSpeechBubble.Position.TOP, ScriptLocalization.Bread.BakerSpecial05),
                DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.BOTTOM, ScriptLocalization.StaffDialog_Baker_Lv02.E_ChefTurnRed)
            ),
            null,
            DialogSequence.Create
            (
                DialogMessage.Create("BakerStaffUnitData", UnitSpeechBubble.Position.BOTTOM, ScriptLocalization.StaffDialog_Baker_Lv03.A_BakerFunFun),
                DialogMessage.Create("BakerStaffUnitData", UnitSpeechBubble.Position.TOP, ScriptLocalization.StaffDialog_Baker_Lv03.B_BakerPounds),
                DialogMessage.Create("BakerStaffUnitData", UnitSpeechBubble.Position.BOTTOM, ScriptLocalization.StaffDialog_Baker_Lv03.A_BakerFunFun),
                DialogMessage.Create("BakerStaffUnitData", UnitSpeechBubble.Position.TOP, ScriptLocalization.StaffDialog_Baker_Lv03.D_BakerJumps),
                DialogMessage.Create("BakerStaffUnitData", UnitSpeechBubble.Position.BOTTOM, ScriptLocalization.StaffDialog_Baker_Lv03.A_BakerFunFun),
                DialogMessage.Create("BakerStaffUnitData", UnitSpeechBubble.Position.TOP, ScriptLocalization.StaffDialog_Baker_Lv03.F_BakerSmile)
            ),
            null,
            null,
            DialogSequence.Create
            (
                DialogMessage.Create("MusicianStaffUnitData", UnitSpeechBubble.Position.BOTTOM, ScriptLocalization.StaffDialog_Baker_Lv04.A_MusicianRequest),
                DialogMessage.Create("BakerStaffUnitData", UnitSpeechBubble.Position.TOP, ScriptLocalization.StaffDialog_Baker_Lv04.B_BakerGetOut),
                DialogMessage.Create("MusicianStaffUnitData", UnitSpeechBubble.Position.BOTTOM, ScriptLocalization.StaffDialog_Baker_Lv04.C_MusicianWhy),
                DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.TOP, ScriptLocalization.StaffDialog_Baker_Lv04.D_PromoterMaster, ScriptLocalization.StaffDialog_Baker_Lv04.E_PromoterMasterpiece, ScriptLocalization.StaffDialog_Baker_Lv04.E_PromoterArt)
            )
        })
        {
        }
    }
}
