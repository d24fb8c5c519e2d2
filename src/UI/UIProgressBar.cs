namespace Miraren.UI
{
    /// <summary>
    /// A progress bar: a fill bar of one value over a max value (more by index).
    /// </summary>
    public partial class UIProgressBar : UIFillBarMulti
    {
    }
}
