namespace Miraren.AdorableGarden.Buff
{
    /// <summary>
    /// Base of the buff managers.
    /// </summary>
    public abstract class BuffManagerBase
    {
    }
}
