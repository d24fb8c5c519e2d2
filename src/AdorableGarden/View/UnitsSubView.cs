using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Sub-view of a game view that keeps the views of the units on screen, by unit instance id.
    /// </summary>
    public class UnitsSubView : MonoBehaviour
    {
        public GameObjectPool unitViewPool;
        public GameObjectPool guestViewPool;
        public GameObjectPool staffViewPool;
        public GameObjectPool uiCarryCropPool;
        public GameObjectPool uiRadialProgressPool;
        public Dictionary<long, UnitView> UnitViews { get; } = new Dictionary<long, UnitView>();
        /// <summary>
        /// Takes the instance id of a clicked unit; every unit view created here reports to it.
        /// </summary>
        public Action<long> ViewEventUnitClicked;

        public void OnInitialize(BaseGame game, BaseGameView gameView) => UnitsSubViewExt.OnInitialize(game, gameView, this);
        public UnitView GetUnitView(long instanceId) => UnitsSubViewExt.GetUnitView(this, instanceId);
        public UnitView CreateUnitView(BaseGame game, BaseGameView gameView, Unit unit, PlacementSettings placementSettings) => UnitsSubViewExt.CreateUnitView(game, gameView, this, unit, placementSettings);
        public UnitView CreateUnitViewInRoomView(BaseGame game, BaseGameView gameView, Unit unit, BaseRoomView roomView, PlacementSettings placementSettings, HouseUnit houseUnit) => UnitsSubViewExt.CreateUnitViewInRoomView(game, gameView, this, unit, roomView, placementSettings, houseUnit);
        public void RemoveUnitView(BaseGame game, BaseGameView gameView, Unit unit) => UnitsSubViewExt.RemoveUnitView(game, gameView, this, unit);
    }
}
