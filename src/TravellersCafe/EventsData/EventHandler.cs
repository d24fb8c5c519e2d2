/*
 * Declares an empty public class with no members or behavior.
 */
namespace Miraren.TravellersCafe.EventsData
{
    public class EventHandler
    {

    }
}
