using DG.Tweening;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using System.Collections;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// ItemStackView; ItemStackViewExt holds its logic.
    /// </summary>
    public class ItemStackView : MonoBehaviour
    {

        public void Initialize(int randomSeed, int count) => ItemStackViewExt.Initialize(this, randomSeed, count);

        public void Unload() => ItemStackViewExt.Unload(this);

        public void SetCountAnimated(int totalCount) => ItemStackViewExt.SetCountAnimated(this, totalCount);
    }
}
