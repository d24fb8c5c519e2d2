/*
 * A tri-state flag stored as a short. default(AvailableState) is UNAVAILABLE (0), not UNKNOWN.
 */
namespace SkyUtility
{
    public enum AvailableState : short
    {
        UNKNOWN = -1,
        UNAVAILABLE = 0,
        AVAILABLE = 1
    }
}
