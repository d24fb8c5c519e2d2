using Miraren.AdorableGarden.Template;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A staff unit's sprite: it shows the crop the staff carries in its hands.
    /// </summary>
    public class StaffSprite : MonoBehaviour
    {
        public SkyAssetSpriteRenderer cropRenderer;

        /// <summary>
        /// The crop being carried; null when the hands are empty.
        /// </summary>
        public string CarriedCropTemplateId { get; private set; }

        /// <summary>
        /// Shows the crop's icon in the staff's hands; null (or an unknown crop) empties them.
        /// </summary>
        public void SetCrop(string cropTemplateId)
        {
            CarriedCropTemplateId = cropTemplateId;
            if (cropRenderer == null)
            {
                return;
            }
            CropTemplate cropTemplate = cropTemplateId != null ? CropTemplate.GetCropById(cropTemplateId) : null;
            cropRenderer.SetAndUpdateSprite(cropTemplate?.iconSprite);
        }
    }
}
