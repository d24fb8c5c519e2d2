/*
 * Defines a story entry with no scene. The constructor supplies a title, 1000 stars plus a pot
 * farm decor, a secondary reward of 818 acorns and one nail, a decor-slot id and a sanctuary room
 * chest. TellStory ends at once.
 */
using System.Collections;
using I2.Loc;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI;
using Miraren.UI.MetaUI;
using Miraren.Util;
using UnityEngine;

namespace Miraren.TravellersCafe.Template
{
    public class Chap004Pottery101StoryData : LogicProjectStoryData
    {
        public Chap004Pottery101StoryData() : base(ScriptLocalization.Story_Chap004_Pottery101.A_Title, 
            rewardList: new[] {LootData.Chest.ChestStars(1000), LootData.Chest.ChestDecor("SanctuaryPot1FarmDecorData")},
            rewardList2: new[] {LootData.Chest.ChestAcorn(818L), LootData.Chest.ChestNail(1) },
            specialEmployeeId: "SanctuaryPot1DecorSlotData",
            unlockRoomChests: new[] {LootData.Chest.ChestRoom(CoreGameSettings.GetSettings().sanctuaryRoomId)}) { }

        public override IEnumerator TellStory(GameLogicContext context)
        {

            // TellStory finishes on its first step without yielding any scene.
            yield break;
        }
    }
}
