/*
 * Supplies the unlock dialog for the Beaver01 guest: nine messages that alternate between the
 * promoter staff unit and the Beaver01 guest unit. The promoter opens and closes the exchange. All
 * text comes from the generated ScriptLocalization.GuestDialog_Beaver01 accessors.
 */
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using UnityEngine;
using DG.Tweening;
using I2.Loc;

namespace Miraren.TravellersCafe.Template {
    /// <summary>
    /// Like the other guest dialog classes, it overrides only GetUnlockDialogSequence.
    /// </summary>
    public class Beaver01GuestDialogData : GuestDialogData {
    
        /// <summary>
        /// Returns a freshly built sequence on every call. The promoter is always placed at
        /// TOP_LEFT and the beaver at TOP_RIGHT, so the bubbles switch sides on every turn.
        /// </summary>
        public override DialogSequence GetUnlockDialogSequence() {
            // The sixth message bundles four localized lines (F, G and the two H keys) into one
            // DialogMessage.Create call, which gives the beaver one long turn. Every other message
            // carries a single line. Adding a line to an existing turn means adding an argument
            // there, not a new message.
            return DialogSequence.Create(new DialogMessage[]{
                    DialogMessage.Create(
                       "PromoterStaffUnitData",
                       UnitSpeechBubble.Position.TOP_LEFT,
                       ScriptLocalization.GuestDialog_Beaver01.A_PromoterLuck
                    ),
                    DialogMessage.Create(
                       "Beaver01GuestUnitData",
                       UnitSpeechBubble.Position.TOP_RIGHT,
                       ScriptLocalization.GuestDialog_Beaver01.B_BeaverBelieveMe
                    ),
                    DialogMessage.Create(
                        "PromoterStaffUnitData",
                        UnitSpeechBubble.Position.TOP_LEFT,
                        ScriptLocalization.GuestDialog_Beaver01.C_PromoterOldBoot
                    ),
                    DialogMessage.Create(
                       "Beaver01GuestUnitData",
                       UnitSpeechBubble.Position.TOP_RIGHT,
                       ScriptLocalization.GuestDialog_Beaver01.D_BeaverGoldenDevil
                    ),
                    DialogMessage.Create(
                        "PromoterStaffUnitData",
                        UnitSpeechBubble.Position.TOP_LEFT,
                        ScriptLocalization.GuestDialog_Beaver01.E_PromoterExclaim
                    ),
                    DialogMessage.Create(
                       "Beaver01GuestUnitData",
                       UnitSpeechBubble.Position.TOP_RIGHT,
                       ScriptLocalization.GuestDialog_Beaver01.F_BeaverNoTug,                     
                       ScriptLocalization.GuestDialog_Beaver01.G_BeaverPacking,
                       ScriptLocalization.GuestDialog_Beaver01.H_BeaverPull,
                       ScriptLocalization.GuestDialog_Beaver01.H_BeaverBiggerThanBoat
                    ),
                    DialogMessage.Create(
                        "PromoterStaffUnitData",
                        UnitSpeechBubble.Position.TOP_LEFT,
                        ScriptLocalization.GuestDialog_Beaver01.I_PromoterFishGone
                    ),
                    DialogMessage.Create(
                       "Beaver01GuestUnitData",
                       UnitSpeechBubble.Position.TOP_RIGHT,
                       ScriptLocalization.GuestDialog_Beaver01.J_BeaverGobblin
                    ),
                    DialogMessage.Create(
                        "PromoterStaffUnitData",
                        UnitSpeechBubble.Position.TOP_LEFT,
                        ScriptLocalization.GuestDialog_Beaver01.K_PromoterWarn
                    )
            });
        }
    }
}
