using System;
using Miraren.TravellersCafe;
using Miraren.TravellersCafe.Core;
using UnityEngine;

namespace Miraren.UI.MetaUI
{
    /// <summary>
    /// The count part of a resource's info: countText shows the count (or a label for ads,
    /// timers, Free, owned/needed), coloured by colorChangeMode.
    /// </summary>
    public class UIResourceInfoCount : MonoBehaviour
    {
        /// <summary>
        /// When the count changes colour: for a free cost, and/or by whether the player can pay it.
        /// </summary>
        [Flags]
        public enum ColorChangeMode
        {
            None = 0,
            IsFree = 1,
            IsAffordable = 2,
        }

        public UITextInt countText;
        public bool showFreeOnZero;
        public bool showOwnedCount;
        public ColorChangeMode colorChangeMode;
        public Color defaultColor = Color.white;
        public Color freeColor = Color.white;
        public Color enoughColor = Color.white;
        public Color notEnoughColor = Color.red;
        public CoreGame Game { get; private set; }
        public SpecType ResourceType { get; private set; }
        public long Count { get; private set; }
        public LootData.Chest Chest { get; private set; }

        public void SetResource(CoreGame game, SpecType resourceType, long count, LootData.Chest chest = null)
        {
            Game = game;
            ResourceType = resourceType;
            Count = count;
            Chest = chest;
            UpdateCount();
        }

        public void UpdateCount() => UIResourceInfoCountController.UpdateCount(Game, this);
    }
}
