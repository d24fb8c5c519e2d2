namespace Miraren.TravellersCafe.View
{
    public partial class UnitInfo
    {
        /// <summary>
        /// Forgets the unit shown, when its panel closes.
        /// </summary>
        public void Unload()
        {
            UnitTemplateId = null;
        }
    }
}
