/*
 * Creates the room view for a core game's current room. The room template is looked up by the
 * room's template ID, and its prefab is instantiated under the sub view's room parent and
 * initialized with that ID. A missing template or prefab logs an error and no room view is
 * created.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{

    public static class RoomSubViewExt
    {
        /** Constructor, invoke in OnInitialize once and only once */
        public static void OnInitialize(BaseGame game, BaseGameView gameView, RoomSubView roomSubView)
        {
            CreateRoomView(game as CoreGame, gameView, roomSubView);
        }

        static RoomView CreateRoomView(CoreGame game, BaseGameView gameView, RoomSubView roomSubView)
        {
            var roomView = RoomTemplate.GetRoomTemplateById(game.room.templateId)?.roomPrefab?.Instantiate<RoomView>();
            if (roomView != null)
            {
                // Parented with its local values kept, then initialized, so the room is placed
                // under roomParent before its setup runs.
                roomView.transform.SetParent(roomSubView.roomParent, false);
                roomView.Initialize(game, gameView, game.room.templateId);
            }
            else
            {
                UnityEngine.Debug.LogError($"[RoomSubViewController].OnInitialize: Room view prefab not found [{game.room.templateId}]", roomSubView);
            }
            return roomView;
        }
    }
}
