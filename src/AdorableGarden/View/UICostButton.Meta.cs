namespace Miraren.AdorableGarden.View
{
    public partial class UICostButton
    {
        /// <summary>
        /// Lets go of the cost and alternate cost icons and the alert, and of the click action.
        /// </summary>
        public void Unload()
        {
            costInfo?.Unload();
            altCostInfo?.Unload();
            anchorAlert?.Unload();
            onClick = null;
        }
    }
}
