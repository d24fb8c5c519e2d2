using System;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The drawn avatar on a unit sprite: face, skin colour, hair and one anchor per gear or
    /// outfit slot, dressed from its Avatar.
    /// </summary>
    public class AvatarSprite : MonoBehaviour
    {
        /// <summary>
        /// Where the gear or outfit of one slot is drawn.
        /// </summary>
        [Serializable]
        public class GearPart
        {
            public GearSlot slot;
            public Anchor anchor;
        }

        public AvatarPartView face;
        public AvatarPartColorView skinColor;
        public AvatarPartView hair;
        public GearPart[] gearParts = new GearPart[0];
        public Avatar Avatar { get; private set; }

        /// <summary>
        /// Makes the parts its prefab would hold and does not: the face and the hair it draws, and
        /// (drawn alone, as a render to UI) the unit sprite it is with its animator.
        /// </summary>
        void Awake()
        {
            face = face != null ? face : Part("Face");
            hair = hair != null ? hair : Part("Hair");
            if (GetComponent<UnitSprite>() == null)
                gameObject.AddComponent<UnitSprite>().anim = gameObject.AddComponent<Animator>();
        }

        AvatarPartView Part(string partName)
        {
            GameObject part = new GameObject(partName);
            part.transform.SetParent(transform, false);
            return part.AddComponent<AvatarPartView>();
        }

        public void Initialize(BaseGame game, BaseGameView gameView, Avatar avatar)
        {
            Avatar = avatar;
            AvatarSpriteExt.Initialize(game, gameView, this, avatar);
        }

        public void UpdateGear(BaseGame game, BaseGameView gameView, GearSlot gearSlot) => AvatarSpriteExt.UpdateGear(game, gameView, this, gearSlot);
        public void UpdateOutfit(BaseGame game, BaseGameView gameView, GearSlot gearSlot) => AvatarSpriteExt.UpdateOutfit(game, gameView, this, gearSlot);
    }
}
