/*
 * Defines a story entry with no scene. The constructor supplies a title, 1000 stars plus a
 * hatchery farm decor, 10 gems, a decor-slot id and a sanctuary room chest. TellStory ends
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
    public class Chap004HumptyDumptyStoryData : LogicProjectStoryData
    {
        public Chap004HumptyDumptyStoryData() : base(ScriptLocalization.Story_Chap004_HumptyDumpty.A_Title, 
            rewardList: new[] {LootData.Chest.ChestStars(1000), LootData.Chest.ChestDecor("SanctuaryHatchery1FarmDecorData")},
            rewardList2: new[] {LootData.Chest.ChestGems(10)},
            specialEmployeeId: "SanctuaryHatchery1DecorSlotData",
            unlockRoomChests: new[] {LootData.Chest.ChestRoom(CoreGameSettings.GetSettings().sanctuaryRoomId)}) { }

        public override IEnumerator TellStory(GameLogicContext context)
        {

            // The iterator finishes on its first step, so nothing plays between the story's start
            // and its rewards.
            yield break;
        }
    }
}
