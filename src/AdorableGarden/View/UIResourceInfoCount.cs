using System;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The count part of a resource info: text shows the count (or Free at zero when
    /// showFreeOnZero), coloured by colorChangeMode.
    /// </summary>
    public class UIResourceInfoCount : MonoBehaviour
    {
        /// <summary>
        /// When the count text changes colour: for a zero count, and/or when the player holds
        /// less than the count.
        /// </summary>
        [Flags]
        public enum ColorChangeMode
        {
            None = 0,
            IfFree = 1,
            IfNotEnough = 2,
        }

        public TMP_Text text;
        public bool showFreeOnZero;
        public bool addSpecName;
        public ColorChangeMode colorChangeMode;
        public Color defaultColor = Color.white;
        public Color freeColor = Color.white;
        public Color enoughColor = Color.white;
        public Color notEnoughColor = Color.red;
        public SpecType SpecType { get; private set; }
        public IdleNum Count { get; private set; }

        public void SetResource(BaseGame game, SpecType specType, IdleNum count)
        {
            SpecType = specType;
            Count = count;
            OnResourceChanged(game);
        }

        public void OnResourceChanged(BaseGame game) => UIResourceInfoCountExt.OnResourceChanged(game, this);
    }
}
