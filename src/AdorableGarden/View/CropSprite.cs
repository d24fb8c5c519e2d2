using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The sprite of a crop in its planter; it belongs to the crop view that placed it.
    /// </summary>
    public class CropSprite : MonoBehaviour
    {
        public CropView cropView;

        public void Initialize(CropView cropView)
        {
            this.cropView = cropView;
            gameObject.name = "CropSprite_" + cropView.TemplateId;
        }
    }
}
