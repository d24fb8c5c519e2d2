/*
 * Supplies a fixed script of speech-bubble conversations by passing one array to the DialogData
 * base constructor, so the class holds only data and has no behavior of its own. Each non-null
 * array entry is a DialogSequence built from DialogMessage calls in the order written. Each call
 * names a speaker by a string key, sets the side of the screen through UnitSpeechBubble.Position,
 * and gives one or more lines of text taken from I2 Localization's generated ScriptLocalization
 * properties. Null entries sit between the sequences, so what a sequence means to the base class
 * depends on its index in the array as well as on its content.
 */
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using I2.Loc;
using UnityEngine;

namespace Miraren.TravellersCafe.Template {
    /// <summary>
    /// The array has fourteen entries: six sequences, at indices 0, 2, 5, 7, 10 and 13, and null at
    /// the other eight. Adding, removing or reordering any entry, a null one included, moves every
    /// later sequence to a different index. DialogData decides how an index is read and how a null
    /// entry is handled, so any change to the spacing has to be checked against that class. Within
    /// a sequence, each message picks its own side with Left or Right; no shared state carries the
    /// side from one message to the next.
    /// </summary>
    public class SailorDialogData : DialogData {
        /// <summary>
        /// Speaker keys are plain strings passed unchanged, so a misspelled key still compiles and
        /// only shows up wherever DialogMessage looks it up. Each text argument, by contrast, is a
        /// member of ScriptLocalization, so a renamed or deleted term breaks the build. Every
        /// ScriptLocalization property is read while this constructor runs, so the sequences hold
        /// the text those getters returned at that moment. Some calls pass two, three or four text
        /// arguments, and all of them share the one speaker and side given in that call. Several
        /// sequences reuse the term StaffDialog_Sailor_Unlock.B_SailorHmph for the sailor's reply,
        /// so editing that term changes each of those replies together.
        /// </summary>
        public SailorDialogData() : base(
            new[] {
                DialogSequence.Create(
                    DialogMessage.Create ("PromoterStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Sailor_Unlock.A_PromoterWorkTogether),
                    DialogMessage.Create ("SailorStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Sailor_Unlock.B_SailorHmph),
                    DialogMessage.Create ("PromoterStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Sailor_Unlock.C_PromoterSmile),
                    DialogMessage.Create ("SailorStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Sailor_Unlock.B_SailorHmph),
                    DialogMessage.Create ("ChefStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Sailor_Unlock.E_ChefGiveUp),
                    DialogMessage.Create ("PromoterStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Sailor_Unlock.F_PromoterCurious)
                ),
                null,
                DialogSequence.Create(
                    DialogMessage.Create ("SharkGuestUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Sailor_Lv02.A_SharkGuestRobbery),
                    DialogMessage.Create ("PandaGirlGuestUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Sailor_Lv02.B_PandaGirlCries),
                    DialogMessage.Create ("SailorStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Sailor_Unlock.B_SailorHmph),
                    DialogMessage.Create ("SharkGuestUnitData", UnitSpeechBubble.Position.Left, 
						ScriptLocalization.StaffDialog_Sailor_Lv02.D_SharkGuestYou,
						ScriptLocalization.StaffDialog_Sailor_Lv02.E_SharkGuestOperate,
						ScriptLocalization.StaffDialog_Sailor_Lv02.F_SharkGuestFlee)
                ),
                null,
                null,
                DialogSequence.Create(
                    DialogMessage.Create ("CampingRabbitGuestUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Sailor_Lv03.A_CampingRabbitBoatRide),
                    DialogMessage.Create ("ScoutBunGuestUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Sailor_Lv03.A_CampingRabbitBoatRide),
                    DialogMessage.Create ("TouristCottonTailGuestUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Sailor_Lv03.C_TouristSob),
                    DialogMessage.Create ("SailorStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Sailor_Lv03.D_SailorHmphQuestion),
                    DialogMessage.Create ("TouristCottonTailGuestUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Sailor_Lv03.E_TouristNotEnough),
                    DialogMessage.Create ("SailorStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Sailor_Lv03.F_SailorFree)
                ),
                null,
                DialogSequence.Create(
                    DialogMessage.Create ("AccountantStaffUnitData", UnitSpeechBubble.Position.Left, 
						ScriptLocalization.StaffDialog_Sailor_Lv04.A_AccountantLong,
						ScriptLocalization.StaffDialog_Sailor_Lv04.B_AccountantPluck),
                    DialogMessage.Create ("SailorStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Sailor_Lv04.C_SailorStops),
                    DialogMessage.Create ("AccountantStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Sailor_Lv04.D_AccountantBlush),
                    DialogMessage.Create ("SailorStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Sailor_Unlock.B_SailorHmph)
                ),
                null,
                null,
                DialogSequence.Create(
                    DialogMessage.Create ("AccountantStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Sailor_GinosPopa.A_AccountantGinosPopa),
                    DialogMessage.Create ("SailorStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Sailor_Unlock.B_SailorHmph),
                    DialogMessage.Create ("AccountantStaffUnitData", UnitSpeechBubble.Position.Left, 
						ScriptLocalization.StaffDialog_Sailor_GinosPopa.C_AccountantBeBack,
						ScriptLocalization.StaffDialog_Sailor_GinosPopa.D_AccountantVisitPier),
                    DialogMessage.Create ("SailorStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Sailor_Unlock.B_SailorHmph),
                    DialogMessage.Create ("AccountantStaffUnitData", UnitSpeechBubble.Position.Left, 
						ScriptLocalization.StaffDialog_Sailor_GinosPopa.E_Accountant3Years,
						ScriptLocalization.StaffDialog_Sailor_GinosPopa.F_Accountant30Years,
						ScriptLocalization.StaffDialog_Sailor_GinosPopa.G_AccountantGrumpy),
                    DialogMessage.Create ("SailorStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Sailor_GinosPopa.H_SailorIs),
                    DialogMessage.Create ("AccountantStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Sailor_GinosPopa.I_AccountantHmph),
                    DialogMessage.Create ("SailorStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Sailor_GinosPopa.J_SailorIs),
                    DialogMessage.Create ("AccountantStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Sailor_GinosPopa.K_AccountantWhat),
                    DialogMessage.Create ("SailorStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Sailor_GinosPopa.L_SailorIsSailor),
                    DialogMessage.Create ("AccountantStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Sailor_GinosPopa.M_AccountantWhat),
                    DialogMessage.Create ("SailorStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Sailor_GinosPopa.M_SailorIsAlive)
                ),
                null,
                null,
                DialogSequence.Create(
                    DialogMessage.Create ("AccountantStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Sailor_Interrogation.A_AccountantWhatDoYouMean),
                    DialogMessage.Create ("SailorStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Sailor_Unlock.B_SailorHmph),
                    DialogMessage.Create ("AccountantStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Sailor_Interrogation.C_AccountantSeenHim),
                    DialogMessage.Create ("SailorStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Sailor_Unlock.B_SailorHmph),
                    DialogMessage.Create ("AccountantStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Sailor_Interrogation.E_AccountantSeenHim),
                    DialogMessage.Create ("SailorStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Sailor_Unlock.B_SailorHmph),
                    DialogMessage.Create ("AccountantStaffUnitData", UnitSpeechBubble.Position.Left, 
						ScriptLocalization.StaffDialog_Sailor_Interrogation.F_AccountantDontHmph,
						ScriptLocalization.StaffDialog_Sailor_Interrogation.G_AccountantSlap,
						ScriptLocalization.StaffDialog_Sailor_Interrogation.H_AccountantRecognize,
						ScriptLocalization.StaffDialog_Sailor_Interrogation.I_AccountantYouAre)
                )
            }
        ) {
        }
    }
}
