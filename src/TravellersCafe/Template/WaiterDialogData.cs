/*
 * Builds the Waiter's staff dialog as fixed data for DialogData: a twelve-slot DialogSequence
 * array with sequences at indexes 0, 2, 4, 6, 8 and 11 and null in the rest (1, 3, 5, 7, 9 and
 * 10). Each DialogMessage names its speaker by an id string, sets the speech-bubble side and lists
 * one or more localized lines taken from I2's ScriptLocalization. Because the slots carry no ids,
 * inserting or dropping any entry shifts every later sequence to a new index.
 */
using I2.Loc;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// Besides staff, the Lv03 and Lv04 sequences include speakers whose ids end in GuestUnitData.
    /// In Lv04, three messages use a recipe's localized Name as their whole line, so the guest or
    /// chef answers with just a dish name. Changing a recipe's Name translation therefore changes
    /// these dialog lines too, since both read the same ScriptLocalization term.
    /// </summary>
    public class WaiterDialogData : DialogData
    {
        /// <summary>
        /// Side comes from each message, not from the speaker. Every TipCulture message is the
        /// Waiter's, yet the sides run Left, Right, Right, Left, Right. In the YoungerSister
        /// sequence, one Chef message sits Left while the others sit Right. That sequence also
        /// wraps lines in StringParamLoc, combining a localized line with extra arguments, here
        /// recipe names. A_ChefChoice takes three (SteakFrites, RoastedZucchini, PekingDuck),
        /// C_WaiterRoastedZucchini takes one, and D_ChefDidntKnow takes none. A message may mix a
        /// StringParamLoc with a plain string, as the first Chef message does. ScriptLocalization
        /// properties are read once, when this constructor runs.
        /// </summary>
        public WaiterDialogData() :
            base(new DialogSequence[]
            {
                DialogSequence.Create(
                    DialogMessage.Create(
                        "WaiterStaffUnitData",
                        UnitSpeechBubble.Position.Left,
                        ScriptLocalization.StaffDialog_Waiter_Unlock.A_WaiterKnows,
                        ScriptLocalization.StaffDialog_Waiter_Unlock.B_WaiterEats
                    ),
                    DialogMessage.Create(
                        "ChefStaffUnitData",
                        UnitSpeechBubble.Position.Right,
                        ScriptLocalization.StaffDialog_Waiter_Unlock.C_ChefTable3
                    )
                ),
                null,
                //LEV 2
                DialogSequence.Create(
                    DialogMessage.Create(
                        "WaiterStaffUnitData",
                        UnitSpeechBubble.Position.Left,
                        ScriptLocalization.StaffDialog_Waiter_Lv02.A_WaiterTable1,
                        ScriptLocalization.StaffDialog_Waiter_Lv02.B_WaiterTable2,
                        ScriptLocalization.StaffDialog_Waiter_Lv02.C_WaiterTable3
                    ),
                    DialogMessage.Create(
                        "ChefStaffUnitData",
                        UnitSpeechBubble.Position.Right,
                        ScriptLocalization.StaffDialog_Waiter_Lv02.D_ChefPicky
                    ),
                    DialogMessage.Create(
                        "WaiterStaffUnitData",
                        UnitSpeechBubble.Position.Left,
                        ScriptLocalization.StaffDialog_Waiter_Lv02.E_WaiterTable4
                    ),
                    DialogMessage.Create(
                        "ChefStaffUnitData",
                        UnitSpeechBubble.Position.Right,
                        ScriptLocalization.StaffDialog_Waiter_Lv02.F_ChefFaints
                    )
                ),
                null,
                //LEV 3
                DialogSequence.Create(
                    DialogMessage.Create(
                        "GiraffeDevGuestUnitData",
                        UnitSpeechBubble.Position.Right,
                        ScriptLocalization.StaffDialog_Waiter_Lv03.A_GiraffeDevOrder
                    ),
                    DialogMessage.Create(
                        "WaiterStaffUnitData",
                        UnitSpeechBubble.Position.Left,
                        ScriptLocalization.StaffDialog_Waiter_Lv03.B_WaiterGotIt
                    ),
                    DialogMessage.Create(
                        "GiraffeDevGuestUnitData",
                        UnitSpeechBubble.Position.Right,
                        ScriptLocalization.StaffDialog_Waiter_Lv03.C_GiraffeDevChange
                    ),
                    DialogMessage.Create(
                        "WaiterStaffUnitData",
                        UnitSpeechBubble.Position.Left,
                        ScriptLocalization.StaffDialog_Waiter_Lv03.D_WaiterSure
                    ),
                    DialogMessage.Create(
                        "GiraffeDevGuestUnitData",
                        UnitSpeechBubble.Position.Right,
                        ScriptLocalization.StaffDialog_Waiter_Lv03.E_GiraffeDevChangeFinal
                    ),
                    DialogMessage.Create(
                        "WaiterStaffUnitData",
                        UnitSpeechBubble.Position.Left,
                        ScriptLocalization.StaffDialog_Waiter_Lv03.F_WaiterServe
                    ),
                    DialogMessage.Create(
                        "GiraffeDevGuestUnitData",
                        UnitSpeechBubble.Position.Right,
                        ScriptLocalization.StaffDialog_Waiter_Lv03.G_GiraffeDevHow
                    ),
                    DialogMessage.Create(
                        "WaiterStaffUnitData",
                        UnitSpeechBubble.Position.Left,
                        ScriptLocalization.StaffDialog_Waiter_Lv03.H_WaiterWinks
                    )
                ),
                null,
                DialogSequence.Create(
                    DialogMessage.Create(
                        "WaiterStaffUnitData",
                        UnitSpeechBubble.Position.Left,
                        ScriptLocalization.StaffDialog_Waiter_Lv04.A_WaiterTell
                    ),
                    DialogMessage.Create(
                        "HoodieBearGuestUnitData",
                        UnitSpeechBubble.Position.Right,
                        ScriptLocalization.CafeRecipe_SpaghettiBolognese.Name
                    ),
                    DialogMessage.Create(
                        "WaiterStaffUnitData",
                        UnitSpeechBubble.Position.Left,
                        ScriptLocalization.StaffDialog_Waiter_Lv04.C_WaiterMess
                    ),
                    DialogMessage.Create(
                        "MrPGuestUnitData",
                        UnitSpeechBubble.Position.Right,
                        ScriptLocalization.CafeRecipe_TanTanMian.Name
                    ),
                    DialogMessage.Create(
                        "WaiterStaffUnitData",
                        UnitSpeechBubble.Position.Left,
                        ScriptLocalization.StaffDialog_Waiter_Lv04.E_WaiterPunish
                    ),
                    DialogMessage.Create(
                        "ChefStaffUnitData",
                        UnitSpeechBubble.Position.Right,
                        ScriptLocalization.CafeRecipe_PekingDuck.Name
                    ),
                    DialogMessage.Create(
                        "WaiterStaffUnitData",
                        UnitSpeechBubble.Position.Left,
                        ScriptLocalization.StaffDialog_Waiter_Lv04.F_WaiterPicky
                    ),
                    DialogMessage.Create(
                        "ChefStaffUnitData",
                        UnitSpeechBubble.Position.Right,
                        ScriptLocalization.StaffDialog_Waiter_Lv04.G_ChefSmack
                    ),
                    DialogMessage.Create(
                        "WaiterStaffUnitData",
                        UnitSpeechBubble.Position.Left,
                        ScriptLocalization.StaffDialog_Waiter_Lv04.H_WaiterSee
                    )
                ),
                null,
                DialogSequence.Create(
                    DialogMessage.Create(
                        "WaiterStaffUnitData",
                        UnitSpeechBubble.Position.Left,
                        ScriptLocalization.StaffDialog_Waiter_TipCulture.A_WaiterAllCustomers
                    ),
                    DialogMessage.Create(
                        "WaiterStaffUnitData",
                        UnitSpeechBubble.Position.Right,
                        ScriptLocalization.StaffDialog_Waiter_TipCulture.B_WaiterDontTip
                    ),
                    DialogMessage.Create(
                        "WaiterStaffUnitData",
                        UnitSpeechBubble.Position.Right,
                        ScriptLocalization.StaffDialog_Waiter_TipCulture.C_WaiterHalfEaten
                    ),
                    DialogMessage.Create(
                        "WaiterStaffUnitData",
                        UnitSpeechBubble.Position.Left,
                        ScriptLocalization.StaffDialog_Waiter_TipCulture.D_WaiterWorst
                    ),
                    DialogMessage.Create(
                        "WaiterStaffUnitData",
                        UnitSpeechBubble.Position.Right,
                        ScriptLocalization.StaffDialog_Waiter_TipCulture.E_WaiterPineCones,
                        ScriptLocalization.StaffDialog_Waiter_TipCulture.F_WaiterWorthless
                    )
                ),
                null,
                null,
                DialogSequence.Create(
                    DialogMessage.Create(
                        "ChefStaffUnitData",
                        UnitSpeechBubble.Position.Right,
                        new StringParamLoc(
                            ScriptLocalization.StaffDialog_Waiter_YoungerSister.A_ChefChoice,
                            ScriptLocalization.CafeRecipe_SteakFrites.Name,
                            ScriptLocalization.CafeRecipe_RoastedZucchini.Name,
                            ScriptLocalization.CafeRecipe_PekingDuck.Name
                        ),
                        ScriptLocalization.StaffDialog_Waiter_YoungerSister.B_ChefChooseOne
                    ),
                    DialogMessage.Create(
                        "WaiterStaffUnitData",
                        UnitSpeechBubble.Position.Left,
                        new StringParamLoc(
                            ScriptLocalization.StaffDialog_Waiter_YoungerSister.C_WaiterRoastedZucchini,
                            ScriptLocalization.CafeRecipe_RoastedZucchini.Name
                        )
                    ),
                    DialogMessage.Create(
                        "ChefStaffUnitData",
                        UnitSpeechBubble.Position.Right,
                        new StringParamLoc(ScriptLocalization.StaffDialog_Waiter_YoungerSister.D_ChefDidntKnow)
                    ),
                    DialogMessage.Create(
                        "WaiterStaffUnitData",
                        UnitSpeechBubble.Position.Left,
                        ScriptLocalization.StaffDialog_Waiter_YoungerSister.E_WaiterNotForMe,
                        ScriptLocalization.StaffDialog_Waiter_YoungerSister.F_WaiterPreparing
                    ),
                    DialogMessage.Create(
                        "ChefStaffUnitData",
                        UnitSpeechBubble.Position.Right,
                        ScriptLocalization.StaffDialog_Waiter_YoungerSister.G_ChefWait
                    ),
                    DialogMessage.Create(
                        "ChefStaffUnitData",
                        UnitSpeechBubble.Position.Left,
                        ScriptLocalization.StaffDialog_Waiter_YoungerSister.H_ChefReturn
                    ),
                    DialogMessage.Create(
                        "ChefStaffUnitData",
                        UnitSpeechBubble.Position.Right,
                        ScriptLocalization.StaffDialog_Waiter_YoungerSister.I_ChefTakeAll,
                        ScriptLocalization.StaffDialog_Waiter_YoungerSister.J_ChefCutDown
                    ),
                    DialogMessage.Create(
                        "WaiterStaffUnitData",
                        UnitSpeechBubble.Position.Left,
                        ScriptLocalization.StaffDialog_Waiter_YoungerSister.K_WaiterThankYou
                    )
                )
            })
        {

        }
    }
}
