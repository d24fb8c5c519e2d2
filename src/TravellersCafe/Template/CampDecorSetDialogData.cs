/*
 * Maps each camp decor set template id to its scene. There are three entries: Starter, Cat and
 * Penguin. The text is literal English cast to StringParamLoc. DecorSetDialogData registers one
 * instance of this class under the camp room id.
 */
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using System.Collections.Generic;

namespace Miraren.TravellersCafe.Template {
    /// <summary>
    /// Adds nothing beyond the table passed to the base constructor.
    /// </summary>
    public class CampDecorSetDialogData : DecorSetDialogData {
        /// <summary>
        /// The Cat entry is spoken by TigerGiGuestUnitData, which shows that these tables accept a
        /// guest unit id as a speaker, not only staff ids. That entry is a single four-line
        /// message. The comma after the last entry is legal C# initializer syntax. A duplicate key
        /// would throw ArgumentException when the object is constructed. The side rule follows the
        /// other tables: each sequence fixes one speaker to TOP_RIGHT and the other to TOP_LEFT.
        /// </summary>
        public CampDecorSetDialogData() : base(new Dictionary<string, DialogSequence>() {
            {
                "CampStarterDecorSetTemplateData",
                DialogSequence.Create(new DialogMessage[] {
                    DialogMessage.Create(
                        "IcebreakerStaffUnitData",
                        UnitSpeechBubble.Position.TOP_RIGHT,
                        (StringParamLoc)"Do you know why Nora likes to camp?"
                    ),
                    DialogMessage.Create(
                        "TreasureHunterStaffUnitData",
                        UnitSpeechBubble.Position.TOP_LEFT,
                        (StringParamLoc)"Because you can see the stars?"
                    ),
                    DialogMessage.Create(
                        "IcebreakerStaffUnitData",
                        UnitSpeechBubble.Position.TOP_RIGHT,
                        (StringParamLoc)"Because Papa, Mama brought us once."
                    ),
                    DialogMessage.Create(
                        "TreasureHunterStaffUnitData",
                        UnitSpeechBubble.Position.TOP_LEFT,
                        (StringParamLoc)"<Points into the distance>",
                        (StringParamLoc)"They taught us to always find our North Star."
                    )
                })
            },
            {
                "CampCatDecorSetTemplateData",
                DialogSequence.Create(new DialogMessage[] {
                    DialogMessage.Create(
                        "TigerGiGuestUnitData",
                        UnitSpeechBubble.Position.TOP_RIGHT,
                        (StringParamLoc)"I have more black belts than I have underpants.",
                        (StringParamLoc)"When I ache, I come here for a dip.",
                        (StringParamLoc)"This hot spring bath brings the spring back in my step.",
                        (StringParamLoc)"<This commercial is brought to you by Campfire Cat Cafe>"
                    )
                })
            },
            {
                "CampPenguinDecorSetTemplateData",
                DialogSequence.Create(new DialogMessage[] {
                    DialogMessage.Create(
                        "AttendantStaffUnitData",
                        UnitSpeechBubble.Position.TOP_RIGHT,
                        (StringParamLoc)"Erika, you need to leave the igloo.",
                        (StringParamLoc)"There's a guest waiting to check-in."
                    ),
                    DialogMessage.Create(
                        "MusicianStaffUnitData",
                        UnitSpeechBubble.Position.TOP_LEFT,
                        (StringParamLoc)"But it's so tranquil in here.",
                        (StringParamLoc)"It's just me and my music."
                    ),
                    DialogMessage.Create(
                        "AttendantStaffUnitData",
                        UnitSpeechBubble.Position.TOP_RIGHT,
                        (StringParamLoc)"Yes, yes, we all know that compressed snow is soundproof.",
                        (StringParamLoc)"Go build your own igloo."
                    ),
                    DialogMessage.Create(
                        "MusicianStaffUnitData",
                        UnitSpeechBubble.Position.TOP_LEFT,
                        (StringParamLoc)"Maybe, I'll have Oliver build me one."
                    )
                })
            },
        }) { }
    }
}
