namespace Miraren.TravellersCafe.Template
{
    public class BreadData
    {
    }
}
