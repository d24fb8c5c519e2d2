/*
 * Declares the unit skin and game view state payloads. A second part of the pool adds their
 * getters, each of which fills a reused or new object and hands it to the caller.
 */
namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// A unit's equipped skin changed; a null newSkinId means it went back to its default look.
    /// </summary>
    public class ModelEventSkinChangedData : EventData
    {
        public string unitId;
        public string newSkinId;
    }

    public class ViewEventGameViewStateChangeRequestedData : EventData
    {
        public View.GameViewState state;
    }

    public partial class EventDataPool
    {
        public ViewEventGameViewStateChangeRequestedData GetViewEventGameViewStateChangeRequestedData(View.GameViewState state)
        {
            ViewEventGameViewStateChangeRequestedData data = Get<ViewEventGameViewStateChangeRequestedData>();
            data.state = state;
            return data;
        }


        public ModelEventSkinChangedData GetModelEventSkinChangedData(string unitId, string newSkinId)
        {
            ModelEventSkinChangedData data = Get<ModelEventSkinChangedData>();
            data.unitId = unitId;
            // newSkinId is assigned even when null, so a reused object never keeps a skin id from
            // its last use.
            data.newSkinId = newSkinId;
            return data;
        }
    }
}
