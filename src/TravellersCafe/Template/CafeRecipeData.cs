namespace Miraren.TravellersCafe.Template
{
    public class CafeRecipeData
    {
    }
}
