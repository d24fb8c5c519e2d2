using System;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// What a gear piece is good for; a template carries any number of them. Each tag's text is
    /// localized under "GearTag/" plus its name.
    /// </summary>
    [Flags]
    public enum GearTags
    {
        None = 0,
        Attack = 1 << 0,
        Speed = 1 << 1,
        Range = 1 << 2,
        Knockback = 1 << 3,
        Collect = 1 << 4,
        Capacity = 1 << 5,
        Combo = 1 << 6,
        GainMore = 1 << 7,
        CalmDown = 1 << 8,
        CommonLootboxDrop = 1 << 9,
    }
}
