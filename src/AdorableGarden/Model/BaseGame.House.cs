namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The decor shop's state, shared by the garden (where its guest lands) and the house (where
    /// it sells).
    /// </summary>
    public partial class BaseGame
    {
        public DailyDecorShopManager dailyDecorShopManager = new DailyDecorShopManager();
    }
}
