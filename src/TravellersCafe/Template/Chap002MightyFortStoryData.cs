/*
 * Declares a story project made only of data. Its title, chests, decor slot name and a camp room
 * chest (whose id is read from core settings) all go to the base constructor.
 */
using System.Collections;

using UnityEngine;

using I2.Loc;

using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.Util;



namespace Miraren.TravellersCafe.Template
{
    public class Chap002MightyFortStoryData : LogicProjectStoryData {
        public Chap002MightyFortStoryData() : base(
            ScriptLocalization.Story_Chap002_MightyFort.A_Title,
            rewardChests: new [] { LootData.Chest.ChestStars(175), LootData.Chest.ChestDecor("CampTent2StarterDecorData") },
            completionChests: new [] { LootData.Chest.ChestGems(10) },
            lootIconSkinPrefab: null,
            decorSlotDataName: "CampTent2DecorSlotData",
            completionVisitChests: new [] { LootData.Chest.ChestRoom(CoreGameSettings.GetSettings().campRoomId) }
        ) { }


        /// <summary>
        /// Ends at once, so this project plays no scene when told.
        /// </summary>
        public override IEnumerator TellStory(GameLogicContext context) {
            yield break;
        }
    }
}
