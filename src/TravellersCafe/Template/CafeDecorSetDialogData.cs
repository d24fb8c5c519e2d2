/*
 * Maps each cafe decor set template id to the scene played for it. There are four entries: Farm,
 * Starter, Mopad and Diner. The text is literal English cast to StringParamLoc. DecorSetDialogData
 * registers one instance under the cafe room id. A decor set whose id is missing here gets null
 * from GetDialogSequenceByDecorSetId.
 */
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using System.Collections.Generic;

namespace Miraren.TravellersCafe.Template {
    /// <summary>
    /// Only supplies the id-to-sequence table. Lookup and caching live in DecorSetDialogData.
    /// </summary>
    public class CafeDecorSetDialogData : DecorSetDialogData {
        /// <summary>
        /// Keys must be unique, or the collection initializer throws ArgumentException during
        /// construction. Their order does not affect lookup. Across these sequences the chef keeps
        /// TOP_RIGHT and partners take TOP_LEFT, even in the Farm set where the chef speaks first.
        /// The Mopad entry shows that a sequence can hold a single message: it is one four-line
        /// chef turn with no reply. In the Diner entry, the escaped \" puts literal quotation marks
        /// inside the line.
        /// </summary>
        public CafeDecorSetDialogData() : base(new Dictionary<string, DialogSequence>() {
            {
                "CafeFarmDecorSetTemplateData",
                DialogSequence.Create(new DialogMessage[] {
                       DialogMessage.Create(
                            "ChefStaffUnitData",
                            UnitSpeechBubble.Position.TOP_RIGHT,
                            (StringParamLoc)"Who's a good boi?",
                            (StringParamLoc)"<Scratch> <Scratch>"
                        ),
                      DialogMessage.Create(
                            "PromoterStaffUnitData",
                            UnitSpeechBubble.Position.TOP_LEFT,
                            (StringParamLoc)"Are you scratching your food truck?"
                        ),
                      DialogMessage.Create(
                            "ChefStaffUnitData",
                            UnitSpeechBubble.Position.TOP_RIGHT,
                            (StringParamLoc)"If it weren't for him, we won't be here today.",
                            (StringParamLoc)"I'm just saying goodbye.",
                            (StringParamLoc)"<Gentle Pat> <Pat>"
                        )
                    })
            },

            {
                "CafeStarterDecorSetTemplateData",
                DialogSequence.Create(new DialogMessage[] {
                      DialogMessage.Create(
                            "AccountantStaffUnitData",
                            UnitSpeechBubble.Position.TOP_LEFT,
                            (StringParamLoc)"<Pong> <Pong> <Pong>"
                        ),
                      DialogMessage.Create(
                            "ChefStaffUnitData",
                            UnitSpeechBubble.Position.TOP_RIGHT,
                            (StringParamLoc)"Moma, what are you doing on the roof of my truck?"
                        ),
                      DialogMessage.Create(
                            "AccountantStaffUnitData",
                            UnitSpeechBubble.Position.TOP_LEFT,
                            (StringParamLoc)"Have space. <Yanks a carrot> Grow vegetables!"
                        ),
                      DialogMessage.Create(
                            "ChefStaffUnitData",
                            UnitSpeechBubble.Position.TOP_RIGHT,
                            (StringParamLoc)"Please get down Moma, you'll hurt yourself!"
                        ),
                      DialogMessage.Create(
                            "AccountantStaffUnitData",
                            UnitSpeechBubble.Position.TOP_LEFT,
                            (StringParamLoc)"<Continues plowing the rooftop garden>"
                        )
                    })
            },

            {
                "CafeMopadDecorSetTemplateData",
                DialogSequence.Create(new DialogMessage[] {
                    DialogMessage.Create(
                        "ChefStaffUnitData",
                        UnitSpeechBubble.Position.TOP_RIGHT,
                        (StringParamLoc)"We rode village to village on this mopad.",
                        (StringParamLoc)"The children will always swarm up to us.",
                        (StringParamLoc)"I'll cook whatever we had foraged.",
                        (StringParamLoc)"Alessia would treat each of them like her own."
                    )
                })
            },
            {
                "CafeDinerDecorSetTemplateData",
                DialogSequence.Create(new DialogMessage[] {
                    DialogMessage.Create(
                        "ChefStaffUnitData",
                        UnitSpeechBubble.Position.TOP_RIGHT,
                        (StringParamLoc)"We won this truck in a contest."
                        ),
                    DialogMessage.Create(
                        "PromoterStaffUnitData",
                        UnitSpeechBubble.Position.TOP_LEFT,
                        (StringParamLoc)"Yeah Boss! The \"Best Southern Burger '09\".",
                        (StringParamLoc)"Judges be tearing up, something about most tender meat."
                        ),
                    DialogMessage.Create(
                        "ChefStaffUnitData",
                        UnitSpeechBubble.Position.TOP_RIGHT,
                        (StringParamLoc)"Ha Ha HA! Except they didn't know it's vegan!"
                    )
                })
            }
        }) { }
    }
}
