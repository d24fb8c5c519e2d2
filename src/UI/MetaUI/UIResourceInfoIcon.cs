using Miraren.TravellersCafe;
using Miraren.TravellersCafe.Core;
using UnityEngine;

namespace Miraren.UI.MetaUI
{
    /// <summary>
    /// The icon part of a resource's info: the resource's sprite in rndr inside iconContainer
    /// (hidden for a zero count when hideIconWhenZero); iconAnim runs for an ad cost.
    /// </summary>
    public class UIResourceInfoIcon : MonoBehaviour
    {
        public GameObject iconContainer;
        public SkyAssetSpriteRenderer rndr;
        public Animator iconAnim;
        public bool hideIconWhenZero;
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
            UpdateIcon();
        }

        public void UpdateIcon() => UIResourceInfoIconController.UpdateIcon(Game, this);
    }
}
