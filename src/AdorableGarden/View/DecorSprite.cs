using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The drawn decor of a yard decor slot: its animator (the "Display" trigger on a level up), its
    /// renderers and its facing.
    /// </summary>
    public class DecorSprite : MonoBehaviour
    {
        public Animator anim;
        public SpriteRenderer[] spriteRndrs = new SpriteRenderer[0];
        public DecorSlotView DecorSlotView { get; private set; }

        public void Initialize(DecorSlotView decorSlotView)
        {
            DecorSlotView = decorSlotView;
            if (anim == null) anim = GetComponentInChildren<Animator>();
            if (spriteRndrs == null || spriteRndrs.Length == 0) spriteRndrs = GetComponentsInChildren<SpriteRenderer>();
        }

        /// <summary>
        /// The art faces left; facing right mirrors it on x.
        /// </summary>
        public void SetOrientation(bool isFaceRight)
        {
            var scale = transform.localScale;
            scale.x = Mathf.Abs(scale.x) * (isFaceRight ? -1 : 1);
            transform.localScale = scale;
        }
    }
}
