namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The house scene's model: houses, their rooms and decor, and the decor inventory.
    /// </summary>
    public class HouseGame : CoreGame
    {
    }
}
