namespace Miraren.TravellersCafe.Template
{
    public class SkinData
    {
        public enum Rarity
        {
            DEFAULT,
            Normal,
            Rare,
            Epic,
            Legendary,
        }
    }
}
