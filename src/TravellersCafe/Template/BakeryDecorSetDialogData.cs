/*
 * Maps each bakery decor set template id to the short scene shown for that set. There are four
 * entries: Hay, Cat, Diner and Mushroom. Unlike the guest dialogs, every line here is a literal
 * English string cast to StringParamLoc rather than a ScriptLocalization accessor.
 * DecorSetDialogData registers one instance of this class under the bakery room id.
 * GetDialogSequenceByDecorSetId later looks a set up by the exact key string, so a key that does
 * not match the set's template id yields null instead of dialog.
 */
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using System.Collections.Generic;

namespace Miraren.TravellersCafe.Template {
    /// <summary>
    /// Adds no members of its own. All behaviour comes from DecorSetDialogData, and this subclass
    /// only supplies the table.
    /// </summary>
    public class BakeryDecorSetDialogData : DecorSetDialogData {
        /// <summary>
        /// The dictionary is built anew for each instance and handed to the base constructor, which
        /// stores it as is. A repeated key in this collection initializer would throw
        /// ArgumentException as soon as the object is constructed. Within each sequence one speaker
        /// keeps TOP_LEFT and the other keeps TOP_RIGHT; the side belongs to the sequence, not the
        /// unit. For example, the baker sits on the right in the Cat set but on the left in the
        /// Mushroom set. Stage directions in angle brackets are passed as ordinary strings, just
        /// like spoken lines.
        /// </summary>
        public BakeryDecorSetDialogData() : base(new Dictionary<string, DialogSequence>() {
            {
                "BakeryHayDecorSetTemplateData",
                DialogSequence.Create(new DialogMessage[] {
                    DialogMessage.Create(
                        "PromoterStaffUnitData",
                        UnitSpeechBubble.Position.TOP_LEFT,
                        (StringParamLoc)"<Knocks a nail into the pillar>",
                        (StringParamLoc)"All done boss!",
                        (StringParamLoc)"Little shabby, but fully functional bakery!"
                    ),
                    DialogMessage.Create(
                        "ChefStaffUnitData",
                        UnitSpeechBubble.Position.TOP_RIGHT,
                        (StringParamLoc)"Thank you Oliver!",
                        (StringParamLoc)"<Leans on the pillar and it crumbles>"
                    ),
                    DialogMessage.Create(
                        "PromoterStaffUnitData",
                        UnitSpeechBubble.Position.TOP_LEFT,
                        (StringParamLoc)"BOSS!"
                    )
                })
            },
            {
                "BakeryCatDecorSetTemplateData",
                DialogSequence.Create(new DialogMessage[] {
                    DialogMessage.Create(
                        "PromoterStaffUnitData",
                        UnitSpeechBubble.Position.TOP_LEFT,
                        (StringParamLoc)"You heard the story of the three little pigs?"
                    ),
                    DialogMessage.Create(
                        "BakerStaffUnitData",
                        UnitSpeechBubble.Position.TOP_RIGHT,
                        (StringParamLoc)"YEAST."
                    ),
                    DialogMessage.Create(
                        "PromoterStaffUnitData",
                        UnitSpeechBubble.Position.TOP_LEFT,
                        (StringParamLoc)"This set is made with bricks.",
                        (StringParamLoc)"<Leans against the brick wall and it slides>",
                        (StringParamLoc)"Ok, next time I'll wait for it to set!"
                    )
                })
            },
            {
                "BakeryDinerDecorSetTemplateData",
                DialogSequence.Create(new DialogMessage[] {
                    DialogMessage.Create(
                        "PromoterStaffUnitData",
                        UnitSpeechBubble.Position.TOP_LEFT,
                        (StringParamLoc)"I think we are sinking."
                    ),
                    DialogMessage.Create(
                        "SalesmanStaffUnitData",
                        UnitSpeechBubble.Position.TOP_RIGHT,
                        (StringParamLoc)"This is delicious!"
                    ),
                    DialogMessage.Create(
                        "PromoterStaffUnitData",
                        UnitSpeechBubble.Position.TOP_LEFT,
                        (StringParamLoc)"You realize you are eating the hull of our boat?"
                    ),
                    DialogMessage.Create(
                        "SalesmanStaffUnitData",
                        UnitSpeechBubble.Position.TOP_RIGHT,
                        (StringParamLoc)"<Continues licking> So good!"
                    ),
                    DialogMessage.Create(
                        "PromoterStaffUnitData",
                        UnitSpeechBubble.Position.TOP_LEFT,
                        (StringParamLoc)"Whoever made this Banana Split Boat is an evil genius!"
                    )
                })
            },
            {
                "BakeryMushroomDecorSetTemplateData",
                DialogSequence.Create(new DialogMessage[] {
                    DialogMessage.Create(
                        "BakerStaffUnitData",
                        UnitSpeechBubble.Position.TOP_LEFT,
                        (StringParamLoc)"NAAN! NAAN! NAAN!"
                    ),
                    DialogMessage.Create(
                        "ChefStaffUnitData",
                        UnitSpeechBubble.Position.TOP_RIGHT,
                        (StringParamLoc)"What's wrong brother?"
                    ),
                    DialogMessage.Create(
                        "BakerStaffUnitData",
                        UnitSpeechBubble.Position.TOP_LEFT,
                        (StringParamLoc)"<Cowers, pointing at the mushroom shaped oven>"
                    ),
                    DialogMessage.Create(
                        "ChefStaffUnitData",
                        UnitSpeechBubble.Position.TOP_RIGHT,
                        (StringParamLoc)"It's ok, it's not a real mushroom.",
                        (StringParamLoc)"You won't grow big if you touch it."
                    )
                })
            }
        }) { }
    }
}
