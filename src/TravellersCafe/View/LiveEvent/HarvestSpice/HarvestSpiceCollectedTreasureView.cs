using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View.LiveEvent.HarvestSpice
{
    /// <summary>
    /// One entry of the treasure list: the candy, its value and its reward.
    /// </summary>
    public class HarvestSpiceCollectedTreasureView : MonoBehaviour
    {
        public SkyAssetSpriteRenderer candyRndr;
        public UITextInt valueText;
        public UIChest uiResource;
        public Animator anim;

        /// <summary>
        /// A blank prefab has no parts: the candy's sprite, the value, the reward and the animator are made here.
        /// </summary>
        void Awake() => BlankPrefabParts.Add(this);
    }
}
