namespace Miraren.UI
{
    /// <summary>
    /// A UI panel that stays over a target in the world.
    /// </summary>
    public class UIPanelFollow : FollowObject
    {
    }
}
