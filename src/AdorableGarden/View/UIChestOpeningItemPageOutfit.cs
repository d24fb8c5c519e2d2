using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Chest opening page for outfit shards: the outfit's info and its shards filling toward the
    /// next level (UIChestOpeningItemPageOutfitExt).
    /// </summary>
    public class UIChestOpeningItemPageOutfit : UIChestOpeningItemPage
    {
        public UIChestInfo chestInfo;
        public UIOutfitInfo outfitInfo;
        public UIOutfitInfoLevel levelInfo;
        BaseGame game;
        BaseGameView gameView;

        protected override void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIChestOpeningItemPageOutfitExt.OnInitialize(game, gameView, this);
        }

        public bool IsCanGoToNextAnimation() => UIChestOpeningItemPageOutfitExt.IsCanGoToNextAnimation(game, gameView, this);
        public void OnScreenButtonClick() => UIChestOpeningItemPageOutfitExt.OnScreenButtonClick(game, gameView, this);
    }
}
