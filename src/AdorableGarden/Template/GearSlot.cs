/*
 * Names the avatar slots, with a second block of alternate names that share the values of the main
 * ones. For example, Enum.Parse of "HAT" or "HEADWEAR" yields HEAD.
 */
namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// The avatar slot a gear piece or outfit is worn in.
    /// </summary>
    public enum GearSlot
    {
        BODY,
        TRANSPORT,
        HEAD,
        TOP,
        BOTTOM,
        HAND,
        FACE,
        BACK_SLEEVE,
        WAND,
        PET,
        SKIN,
        TEXTS,
        NONE,
        /// <summary>
        /// Because several names share one value, converting such a value back to a string may give
        /// any of its names rather than the upper-case one.
        /// </summary>
        weapon = TRANSPORT,
        clothe = BODY,
        halo = HEAD,
        Body = BODY,
        CLOTHING = BODY,
        Transportation = TRANSPORT,
        Head = HEAD,
        HEADWEAR = HEAD,
        HAT = HEAD,
        Hat = HEAD,
        Hand = HAND,
        Face = FACE,
        BackSleeve = BACK_SLEEVE,
        Wand = WAND,
        Pet = PET,
        Skin = SKIN,
        Texts = TEXTS,
        NA = NONE,
        Undefined = NONE,
    }
}
