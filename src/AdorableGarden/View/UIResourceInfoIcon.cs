using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The icon part of a resource info: spriteRenderer shows the spec type's icon of iconType.
    /// </summary>
    public class UIResourceInfoIcon : MonoBehaviour
    {
        public SkyAssetSpriteRenderer spriteRenderer;
        public ChestIconType iconType;
        public SpecType SpecType { get; private set; }
        public IdleNum Count { get; private set; }

        public void SetResource(BaseGame game, SpecType specType, IdleNum count)
        {
            SpecType = specType;
            Count = count;
            OnResourceChanged(game);
        }

        public void OnResourceChanged(BaseGame game) => UIResourceInfoIconExt.OnResourceChanged(game, this);
    }
}
