namespace Miraren.UI
{
    /// <summary>
    /// How a UIButton shows and takes taps: Normal (usable), Disabled (greyed, no taps) or
    /// ConditionNotMet (greyed, a tap tells why). The other names are the same states.
    /// </summary>
    public enum ButtonState
    {
        Normal,
        Disabled,
        ConditionNotMet,
        ButtonColor,
        NORMAL = Normal,
        Active = Normal,
        ACTIVE = Normal,
        Enabled = Normal,
        ENABLED = Normal,
        Enable = Normal,
        Default = Normal,
        DEFAULT = Normal,
        INTERACTABLE = Normal,
        DISABLED = Disabled,
        DISABLE = Disabled,
        DEACTIVE = Disabled,
        Inactive = Disabled,
        INACTIVE = Disabled,
        Grey = Disabled,
        Locked = Disabled,
        Pending = Disabled,
        normal = Normal,
        disabled = Disabled,
        Loading = Disabled,
        none = Normal,
    }
}
