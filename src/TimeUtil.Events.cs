namespace Miraren
{
    /// <summary>
    /// The time formats (TimeSpanFormat, GetTimeSpanString) come from the global TimeUtil.
    /// </summary>
    public partial class TimeUtil : global::TimeUtil
    {
    }
}
