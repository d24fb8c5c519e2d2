using System;

namespace Miraren.AdorableGarden
{
    /// <summary>
    /// Theme tags of a house decor; a decor may carry several, and a challenge requires one.
    /// </summary>
    [Flags]
    public enum HouseDecorTags
    {
        None = 0,
        Unknown = None,
        HOUSE_DECOR_TAG_INVALID = None,
        Dokdo = 1 << 0,
        Train = 1 << 1,
        Sky = 1 << 2,
        Ocean = 1 << 3,
        Shiny = 1 << 4,
        Unpredictable = 1 << 5,
        Forest = 1 << 6,
        Ember = 1 << 7,
        DecoTagCandles = 1 << 8,
        DecoTagPaper = 1 << 9,
        DecoTagBookish = 1 << 10,
        DecoTagConfections = 1 << 11,
        DecoTagFabric = 1 << 12,
        DecoTagGreen = 1 << 13,
        DecoTagCozy = 1 << 14,
        DecoTagWorkshop = 1 << 15,
    }
}
