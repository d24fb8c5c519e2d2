/*
 * Holds references to three panels for a pet slot: one for available pets, and one each for the
 * equipped and unequipped states. Nothing in this class switches them on or off.
 */
using DG.Tweening;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.SkyStore;
using Miraren.UI;
using RandomUtil;
using RedBlueGames.Tools.TextTyper;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// AvatarOutfitPetSlotViewExt holds its logic.
    /// </summary>
    public class AvatarOutfitPetSlotView : MonoBehaviour
    {
        /// <summary>
        /// Public fields on a MonoBehaviour are serialized, so these are assigned in the Unity
        /// Inspector.
        /// </summary>
        public GameObject availablePetPanel;
        public GameObject equippedPanel;
        public GameObject unequippedPanel;

    }
}
