/*
 * Keeps one CropSet per crop template id and creates it on the first request.
 */
using System.Collections.Generic;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The room's crop sets by crop template id.
    /// </summary>
    public class CropManager
    {
        public Dictionary<string, CropSet> cropSets = new Dictionary<string, CropSet>();

        public CropSet GetCropSetById(string cropTemplateId)
        {
            CropSet cropSet;
            // A null id returns null instead of letting the dictionary throw.
            return cropTemplateId != null && cropSets.TryGetValue(cropTemplateId, out cropSet) ? cropSet : null;
        }

        public CropSet AddOrGetCropSet(string cropTemplateId)
        {
            // With a null id this gets null, and the Add below then throws because dictionary keys
            // cannot be null.
            CropSet cropSet = GetCropSetById(cropTemplateId);
            if (cropSet == null)
            {
                cropSet = new CropSet { cropTemplateId = cropTemplateId };
                cropSets.Add(cropTemplateId, cropSet);
            }
            return cropSet;
        }
    }
}
