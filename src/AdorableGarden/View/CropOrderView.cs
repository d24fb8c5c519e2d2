using Miraren.AdorableGarden.Model;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The crop a table guest ordered and how many.
    /// </summary>
    public class CropOrderView : MonoBehaviour
    {
        public SkyAssetSpriteRenderer iconRenderer;
        public TMP_Text countText;

        /// <summary>
        /// The crop the order asks for.
        /// </summary>
        public string CropTemplateId { get; private set; }

        public void Initialize(CropOrder cropOrder)
        {
            CropTemplateId = cropOrder.cropTemplateId;
            CropOrderViewExt.Initialize(this, cropOrder);
        }
        public void SetCount(int count) => CropOrderViewExt.SetCount(this, count);
    }
}
