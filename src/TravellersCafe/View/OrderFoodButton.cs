using System;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A seated guest's order bubble: the dish it wants. A tap on it raises onClick (the guest's comp counts it as a
    /// tap on the guest).
    /// </summary>
    public class OrderFoodButton : MonoBehaviour
    {
        public Button button;

        public UnitView UnitView { get; private set; }
        public string RecipeId { get; private set; }

        public event Action onClick;

        void Awake()
        {
            if (button == null)
            {
                button = gameObject.AddComponent<Button>();
            }
            button.onClick.AddListener(OnClick);
        }

        public void Initialize(UnitView unitView, string recipeId)
        {
            UnitView = unitView;
            RecipeId = recipeId;
        }

        public void OnClick()
        {
            onClick?.Invoke();
        }
    }
}
