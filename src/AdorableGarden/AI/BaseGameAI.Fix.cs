namespace Miraren.AdorableGarden.AI
{
    public partial class BaseGameAI
    {
        /// <summary>
        /// Makes a staff unit of the template at the placement and returns its instance id. A scene that keeps
        /// staff overrides this; any other scene logs the request and makes nothing (-1).
        /// </summary>
        public virtual long CreateNewStaff(string unitTemplateId, string spawnPlacementId, string defaultAIDispatcherId)
        {
            SkyDebug.LogError($"[{GetType().Name}].CreateNewStaff this scene keeps no staff: {unitTemplateId}");
            return -1;
        }
    }
}
