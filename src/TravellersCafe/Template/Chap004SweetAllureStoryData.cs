/*
 * Defines a story entry with no scene. The constructor supplies a title, 1000 stars plus a maker
 * farm decor, one ad-skip ticket, a decor-slot id and a sanctuary room chest. TellStory ends
 * immediately.
 */
using System.Collections;
using I2.Loc;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.Template
{
    public class Chap004SweetAllureStoryData : LogicProjectStoryData
    {
        public Chap004SweetAllureStoryData() : base(ScriptLocalization.Story_Chap004_SweetAllure.A_Title, 
            rewardList: new[] {LootData.Chest.ChestStars(1000), LootData.Chest.ChestDecor("SanctuaryMaker1FarmDecorData")},
            rewardList2: new[] {LootData.Chest.ChestAdSkipTix(1)},
            specialEmployeeId: "SanctuaryMaker1DecorSlotData",
            unlockRoomChests: new[] {LootData.Chest.ChestRoom(CoreGameSettings.GetSettings().sanctuaryRoomId)}) { }

        public override IEnumerator TellStory(GameLogicContext context)
        {

            // The iterator finishes on its first step, so no dialog or view change happens.
            yield break;
        }
    }
}
