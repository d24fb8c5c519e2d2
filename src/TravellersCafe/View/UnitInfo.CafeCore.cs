namespace Miraren.TravellersCafe.View
{
    public partial class UnitInfo
    {
        /// <summary>
        /// Clears the panel when its overlay closes: it shows no unit until initialized again.
        /// </summary>
        public void Unload()
        {
            UnitTemplateId = null;
        }
    }
}
