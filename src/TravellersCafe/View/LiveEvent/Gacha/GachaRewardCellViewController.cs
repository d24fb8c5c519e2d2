/*
 * Sets up one gacha reward cell by filling in its chest display and showing the unlocked icon only
 * when the reward is decor or a skin the player already owns. Character rewards and any other type
 * never show the icon, because isUnlocked stays false.
 */
namespace Miraren.TravellersCafe.View.LiveEvent.Gacha
{
    using Miraren.TravellersCafe.Core;
    using Miraren.TravellersCafe.View;

    public static class GachaRewardCellViewController
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, GachaRewardCellView cellView, int index, LootData.Chest chest)
        {
            cellView.uiChest.Initialize(game, gameView, chest);
            bool isUnlocked = false;
            switch (chest.specType)
            {
                case SpecType.DECOR_FOR_PLAYER:
                case SpecType.DECOR_FOR_HERO:
                    // For decor and skin rewards, the chest's dropType is used as the item id.
                    isUnlocked = game.IsDecorUnlocked(chest.dropType);
                    break;
                case SpecType.SKIN_FOR_PLAYER:
                case SpecType.SKIN_FOR_HERO:
                    isUnlocked = game.skinsManager.IsSkinUnlocked(chest.dropType);
                    break;
                case SpecType.CHARACTER:
                    break;
                default:
                    break;
            }
            cellView.unlockedIcon.SetActive(isUnlocked);
        }
    }
}
