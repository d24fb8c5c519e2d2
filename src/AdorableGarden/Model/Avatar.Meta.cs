using System.Reflection;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// A blank avatar to dress as a preview, copied from another and changed slot by slot.
    /// </summary>
    public partial class Avatar
    {
        public Avatar()
        {
        }

        /// <summary>
        /// Takes every setting of the other avatar (template, outfits, gear, pet, looks).
        /// </summary>
        public void Copy(Avatar other)
        {
            foreach (FieldInfo field in typeof(Avatar).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                field.SetValue(this, field.GetValue(other));
            }
        }

        /// <summary>
        /// Wears the outfit in the slot; null takes the slot's outfit off. Slots without an outfit
        /// of their own are left alone.
        /// </summary>
        public void SetOutfit(GearSlot slot, string outfitTemplateId)
        {
            switch (slot)
            {
                case GearSlot.HEAD:
                    oHeadId = outfitTemplateId;
                    break;
                case GearSlot.BODY:
                    oBodyId = outfitTemplateId;
                    break;
                case GearSlot.HAND:
                    oHandId = outfitTemplateId;
                    break;
            }
        }
    }
}
