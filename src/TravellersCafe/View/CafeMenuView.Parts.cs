using Miraren.TravellersCafe.EventsData;
using Miraren.UI;

namespace Miraren.TravellersCafe.View
{
    public partial class CafeMenuView
    {
        /// <summary>
        /// A blank prefab has no parts: they are made here with the recipe view's prefab, and the close button closes the menu.
        /// </summary>
        void Awake()
        {
            recipeViewPrefab ??= new SkyAssetPrefab(AssetLoadType.AssetBundle, "ui/prefabs", "CafeMenuRecipeView") { component = typeof(CafeMenuRecipeView) };
            BlankPrefabParts.Add(this);
            closeButton.onClick.AddListener(OnCloseButtonClick);
        }
    }

    public partial class CafeMenuRecipeCellView
    {
        /// <summary>
        /// A blank prefab has no parts: they are made here.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
        }
    }

    public partial class CafeMenuRecipeView
    {
        /// <summary>
        /// A blank prefab has no parts: they are made here, and the learn button asks to unlock the recipe (when
        /// it can be unlocked, as the menu alert reads it) and closes the view.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            learnButton.onClick.AddListener(() =>
            {
                if (gameView.game.IsCanUnlockRecipe(recipeId))
                {
                    gameView.OnViewEvent(new ViewEventRecipeUnlockRequestedData { recipeId = recipeId });
                }
                Close();
            });
        }
    }
}
