using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public partial class CafeMenuView
    {
        /// <summary>
        /// The list the recipe cells scroll in.
        /// </summary>
        public DelayScroller scroller;
        public SkyAssetPrefab recipeViewPrefab;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        /// <summary>
        /// Lists every recipe: the prefab's cells, and a cell for each recipe it has none for.
        /// </summary>
        public void Initialize(CoreGame game, CoreGameView gameView)
        {
            Game = game;
            GameView = gameView;
            foreach (CafeRecipeData recipe in CafeRecipeData.GetAllRecipes())
            {
                if (recipeCells.Exists(cell => cell != null && cell.recipeId == recipe.templateId))
                {
                    continue;
                }
                CafeMenuRecipeCellView cellView = new GameObject(recipe.templateId).AddComponent<CafeMenuRecipeCellView>();
                cellView.transform.SetParent(transform, false);
                cellView.recipeId = recipe.templateId;
                cellView.button.onClick.AddListener(() => OpenRecipeView(cellView.recipeId));
                recipeCells.Add(cellView);
            }
        }

        /// <summary>
        /// Opens the recipe's view over the menu.
        /// </summary>
        public CafeMenuRecipeView OpenRecipeView(string recipeId)
        {
            CafeMenuRecipeView recipeView = UIOverlayController.instance.CreateOverlay<CafeMenuRecipeView>(recipeViewPrefab);
            recipeView.Initialize(GameView, recipeId);
            recipeView.Open();
            return recipeView;
        }
    }
}
