/*
 * Builds the Treasure Hunter's staff dialog as fixed data. The constructor hands DialogData a
 * twelve-slot DialogSequence array in which six slots hold a sequence and the other six are null.
 * Each sequence is a run of DialogMessage entries. Each message names its speaker by an id string,
 * picks the speech-bubble side and lists one or more localized lines from I2's ScriptLocalization.
 * The class has no logic of its own beyond building this array.
 */
using I2.Loc;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.TravellersCafe.View;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// Array position is the only thing that tells sequences apart here, so order matters.
    /// Sequences sit at indexes 0, 2, 4, 6, 8 and 11, with nulls at 1, 3, 5, 7, 9 and 10. Inserting
    /// or removing any entry, null or not, moves every later sequence to a different index; the
    /// Scars sequence, for example, would no longer sit at 11.
    /// </summary>
    public class TreasureHunterDialogData : DialogData
    {
        /// <summary>
        /// Speaker ids are passed as plain strings, so a misspelled id isn't caught by the
        /// compiler. Bubble side is given per message: in this array the Treasure Hunter is always
        /// on the Right and every partner (Icebreaker, Attendant, Seer) is on the Left. A message
        /// may carry several lines, as the last Lv04 message does with six (E through J), all
        /// belonging to that one speaker. The ScriptLocalization properties are read once, when
        /// this constructor builds the array.
        /// </summary>
        public TreasureHunterDialogData() :
            base(new DialogSequence[]
            {
                DialogSequence.Create(
                    DialogMessage.Create(
                        "TreasureHunterStaffUnitData",
                        UnitSpeechBubble.Position.Right,
                        ScriptLocalization.StaffDialog_TreasureHunter_Unlock.A_TreasureHunterRattle,
                        ScriptLocalization.StaffDialog_TreasureHunter_Unlock.B_TreasureHunterFav
                    ),
                    DialogMessage.Create(
                        "IcebreakerStaffUnitData",
                        UnitSpeechBubble.Position.Left,
                        ScriptLocalization.StaffDialog_TreasureHunter_Unlock.C_IceBreakerSnake,
                        ScriptLocalization.StaffDialog_TreasureHunter_Unlock.D_IceBreakerWonderful,
                        ScriptLocalization.StaffDialog_TreasureHunter_Unlock.E_IceBreakerStew
                    )
                ),
                null,
                //LEV 2
                DialogSequence.Create(
                    DialogMessage.Create(
                        "TreasureHunterStaffUnitData",
                        UnitSpeechBubble.Position.Right,
                        ScriptLocalization.StaffDialog_TreasureHunter_Lv02.A_TreasureHunterAdventure
                    ),
                    DialogMessage.Create(
                        "AttendantStaffUnitData",
                        UnitSpeechBubble.Position.Left,
                        ScriptLocalization.StaffDialog_TreasureHunter_Lv02.B_AttendantWhere
                    ),
                    DialogMessage.Create(
                        "TreasureHunterStaffUnitData",
                        UnitSpeechBubble.Position.Right,
                        ScriptLocalization.StaffDialog_TreasureHunter_Lv02.C_TreasureHunterDark
                    ),
                    DialogMessage.Create(
                        "AttendantStaffUnitData",
                        UnitSpeechBubble.Position.Left,
                        ScriptLocalization.StaffDialog_TreasureHunter_Lv02.D_AttendantCave
                    ),
                    DialogMessage.Create(
                        "TreasureHunterStaffUnitData",
                        UnitSpeechBubble.Position.Right,
                        ScriptLocalization.StaffDialog_TreasureHunter_Lv02.E_TreasureHunterLunch
                    )
                ),
                null,
                //LEV 3
                DialogSequence.Create(
                    DialogMessage.Create(
                        "TreasureHunterStaffUnitData",
                        UnitSpeechBubble.Position.Right,
                        ScriptLocalization.StaffDialog_TreasureHunter_Lv03.A_TreasureHunterWhip,
                        ScriptLocalization.StaffDialog_TreasureHunter_Lv03.B_TreasureHunterArgue
                    ),
                    DialogMessage.Create(
                        "AttendantStaffUnitData",
                        UnitSpeechBubble.Position.Left,
                        ScriptLocalization.StaffDialog_TreasureHunter_Lv03.C_AttendantWhat
                    ),
                    DialogMessage.Create(
                        "TreasureHunterStaffUnitData",
                        UnitSpeechBubble.Position.Right,
                        ScriptLocalization.StaffDialog_TreasureHunter_Lv03.D_TreasureHunterStomp,
                        ScriptLocalization.StaffDialog_TreasureHunter_Lv03.E_TreasureHunterWhippedCoffee
                    )
                ),
                null,
                DialogSequence.Create(
                    DialogMessage.Create(
                        "TreasureHunterStaffUnitData",
                        UnitSpeechBubble.Position.Right,
                        ScriptLocalization.StaffDialog_TreasureHunter_Lv04.A_TreasureHunterReborn
                    ),
                    DialogMessage.Create(
                        "AttendantStaffUnitData",
                        UnitSpeechBubble.Position.Left,
                        ScriptLocalization.StaffDialog_TreasureHunter_Lv04.B_AttendantReligion
                    ),
                    DialogMessage.Create(
                        "TreasureHunterStaffUnitData",
                        UnitSpeechBubble.Position.Right,
                        ScriptLocalization.StaffDialog_TreasureHunter_Lv04.C_TreasureHunterCave
                    ),
                    DialogMessage.Create(
                        "AttendantStaffUnitData",
                        UnitSpeechBubble.Position.Left,
                        ScriptLocalization.StaffDialog_TreasureHunter_Lv04.D_AttendantCult
                    ),
                    DialogMessage.Create(
                        "TreasureHunterStaffUnitData",
                        UnitSpeechBubble.Position.Right,
                        ScriptLocalization.StaffDialog_TreasureHunter_Lv04.E_TreasureHunterCaving,
                        ScriptLocalization.StaffDialog_TreasureHunter_Lv04.F_TreasureHunterSenses,
                        ScriptLocalization.StaffDialog_TreasureHunter_Lv04.G_TreasureHunterSmell,
                        ScriptLocalization.StaffDialog_TreasureHunter_Lv04.H_TreasureHunterDew,
                        ScriptLocalization.StaffDialog_TreasureHunter_Lv04.I_TreasureHunterSong,
                        ScriptLocalization.StaffDialog_TreasureHunter_Lv04.J_TreasureHunterTrulyAlive
                    )
                ),
                null,
                DialogSequence.Create(
                    DialogMessage.Create(
                        "TreasureHunterStaffUnitData",
                        UnitSpeechBubble.Position.Right,
                        ScriptLocalization.StaffDialog_TreasureHunter_FindingNora.A_TreasureHunterLostNFound,
                        ScriptLocalization.StaffDialog_TreasureHunter_FindingNora.B_TreasureHunterPullsNora
                    ),
                    DialogMessage.Create(
                        "IcebreakerStaffUnitData",
                        UnitSpeechBubble.Position.Left,
                        ScriptLocalization.StaffDialog_TreasureHunter_FindingNora.C_IceBreakerHow
                    ),
                    DialogMessage.Create(
                        "TreasureHunterStaffUnitData",
                        UnitSpeechBubble.Position.Right,
                        ScriptLocalization.StaffDialog_TreasureHunter_FindingNora.D_TreasureHunterSecret,
                        ScriptLocalization.StaffDialog_TreasureHunter_FindingNora.E_TreasureHunterHandsShovel
                    )
                ),
                null,
                null,
                DialogSequence.Create(
                    DialogMessage.Create(
                        "SeerStaffUnitData",
                        UnitSpeechBubble.Position.Left,
                        ScriptLocalization.StaffDialog_TreasureHunter_Scars.A_SeerHugs,
                        ScriptLocalization.StaffDialog_TreasureHunter_Scars.B_SeerDontGo
                    ),
                    DialogMessage.Create(
                        "TreasureHunterStaffUnitData",
                        UnitSpeechBubble.Position.Right,
                        ScriptLocalization.StaffDialog_TreasureHunter_Scars.C_TreasureHunterKill
                    ),
                    DialogMessage.Create(
                        "SeerStaffUnitData",
                        UnitSpeechBubble.Position.Left,
                        ScriptLocalization.StaffDialog_TreasureHunter_Scars.D_SeerNo
                    ),
                    DialogMessage.Create(
                        "TreasureHunterStaffUnitData",
                        UnitSpeechBubble.Position.Right,
                        ScriptLocalization.StaffDialog_TreasureHunter_Scars.E_TreasureHunterTurns,
                        ScriptLocalization.StaffDialog_TreasureHunter_Scars.F_TreasureHunterScars
                    )
                )
            })
        {

        }
    }
}
