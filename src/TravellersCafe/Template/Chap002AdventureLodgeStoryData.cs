/*
 * Defines a chapter-two story with no scene of its own: TellStory ends at once, so only the
 * constructor's data counts. Its first chest array pairs a star amount read from the starter lodge
 * decor with that decor itself.
 */
using System.Collections;
using Miraren.BattlePop.Localize;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.Template
{
    public class Chap002AdventureLodgeStoryData : LogicProjectStoryData
    {
        public Chap002AdventureLodgeStoryData() : base(
            LocalizeKey.Story_Chap002_AdventureLodge_A_Title.GetText(),
            new[] {GetStarterLodgeStarsReq(), LootData.Chest.ChestDecor(CampLodgeStarterDecorData.Id)},
            new[] {LootData.Chest.ChestGems(10)},
            rewardDecorId: CampLodgeDecorSlotData.Id
            )
        {
        }

        /// <summary>
        /// Returns a star chest for the first Stars entry in the starter lodge's requirements; for
        /// example, dropCount 150 gives ChestStars(150). With null requirements or no Stars entry
        /// it returns ChestStars(0). It runs inside the constructor, so decor data must be readable
        /// whenever this story is created.
        /// </summary>
        private static LootData.Chest GetStarterLodgeStarsReq()
        {
            LootData.Chest[] requirements = DecorData.GetDecorById(CampLodgeStarterDecorData.Id).requirements;
            if (requirements == null)
            {
                return LootData.Chest.ChestStars(0);
            }
            foreach (var chest in requirements)
            {
                if (chest.specType == SpecType.Stars)
                {
                    return LootData.Chest.ChestStars(chest.dropCount.RoundToInt());
                }  
            }
            return LootData.Chest.ChestStars(0);
        }

        public override IEnumerator TellStory(GameLogicContext context)
        {
            yield break;
        }
    }
}
