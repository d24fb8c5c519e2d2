using Miraren.AdorableGarden.EventsData;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class ToGardenHudButton
    {
        /// <summary>
        /// A blank prefab has no parts: the button (its click asks the view it sits on for the
        /// garden) is made here.
        /// </summary>
        void Awake()
        {
            if (button == null)
            {
                BlankPrefabParts.Add(this);
                button.onClick.AddListener(() => GetComponentInParent<BaseGameView>().ViewEventGameViewStateChangeRequested?.Invoke(EventDataPool.instance.GetViewEventGameViewStateChangeRequestedData(GameViewState.Garden)));
            }
        }
    }
}
