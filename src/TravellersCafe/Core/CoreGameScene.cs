using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.TravellersCafe.Core
{
    /// <summary>
    /// The cafe scene's root: it makes the cafe's model (a new player's cafe: each slot's first decor built), its
    /// view (a view per room) and its AI, and ticks the AI every frame.
    /// </summary>
    public class CoreGameScene : MonoBehaviour
    {
        public CoreGame game { get; private set; }
        public CoreGameView view { get; private set; }
        public CoreGameAI ai { get; private set; }

        void Awake()
        {
            CafeStartTemplates.Register();
            game = new CoreGame(Random.Range(0, int.MaxValue));
            foreach (DecorSlotData slotData in DecorSlotData.GetAll())
            {
                game.GetDecorSlot(slotData.templateId).UnlockDecor(slotData.decorTemplateIds[0]);
            }
            view = new GameObject("CoreGameView").AddComponent<CoreGameView>();
            view.transform.SetParent(transform, false);
            RoomsSubView roomsSubView = new GameObject("RoomsSubView").AddComponent<RoomsSubView>();
            roomsSubView.transform.SetParent(view.transform, false);
            foreach (Room room in game.GetRooms())
            {
                RoomView roomView = new GameObject(room.templateId).AddComponent<RoomView>();
                roomView.transform.SetParent(roomsSubView.transform, false);
                roomView.Init(game, room);
            }
            RoomCameraScroller roomScroller = new GameObject("RoomCameraScroller").AddComponent<RoomCameraScroller>();
            roomScroller.transform.SetParent(view.transform, false);
            roomScroller.roomCamera = roomScroller.gameObject.AddComponent<Camera>();
            roomsSubView.roomScroller = roomScroller;
            roomScroller.Initialize(game, view);
            ai = new CoreGameAI(game, view, new AIActionManagerCore());
            SkyDebug.Log("[CoreGameScene].Awake cafe ready with " + game.GetRooms().Count + " rooms");
        }

        void Update()
        {
            ai.OnUpdate(Time.deltaTime);
        }
    }
}
