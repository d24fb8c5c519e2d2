using System;
using Miraren.UI;
using UnityEngine.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One recipe the moon rabbit may have asked for; selecting it reports (recipe index, selected) through
    /// onSelectedChanged. The panels show selection and, once chosen, whether it was right.
    /// </summary>
    public partial class SpecialGuestMoonRabbitSelectToggle : MonoBehaviour
    {
        public UIToggle toggle;
        public UIAnimCycleOffset animOffset;
        public GameObject selectedPanel;
        public GameObject correctPanel;
        public GameObject incorrectPanel;
        public UIAnchor anchorRecipeIcon;

        public Action<int, bool> onSelectedChanged;

        public ToggleGroup Group { get; private set; }
        public int RecipeIndex { get; private set; }
        public string RecipeId { get; private set; }
        public bool IsShowRecipeName { get; private set; }

        public void Initialize(ToggleGroup group, int recipeIndex, string recipeId, bool isShowRecipeName)
        {
            Group = group;
            RecipeIndex = recipeIndex;
            RecipeId = recipeId;
            IsShowRecipeName = isShowRecipeName;
            if (toggle != null)
            {
                toggle.onValueChanged -= OnToggleValueChanged;
                toggle.onValueChanged += OnToggleValueChanged;
            }
        }

        void OnToggleValueChanged(bool isOn)
        {
            onSelectedChanged?.Invoke(RecipeIndex, isOn);
        }
    }
}
