using System;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A part of a unit view that shows one kind of the unit's state. It keeps the per-unit state;
    /// its handler (UnitViewCtrlHandler, found by type name) does the work.
    /// </summary>
    public abstract class UnitViewCtrl : MonoBehaviour
    {
        public Unit Unit { get; private set; }
        public UnitView UnitView { get; private set; }
        /// <summary>
        /// Raised by the handler when the ctrl's own icon button is clicked.
        /// </summary>
        public Action ViewEventUnitClicked;

        public void Initialize(BaseGame game, BaseGameView gameView, UnitView unitView, Unit unit)
        {
            UnitView = unitView;
            Unit = unit;
            OnInitialize(game, gameView, unitView);
        }

        public void OnInitialize(BaseGame game, BaseGameView gameView, UnitView unitView) => UnitViewCtrlExt.OnInitialize(game, gameView, unitView, this);
        public void OnUnload(BaseGame game, BaseGameView gameView, UnitView unitView) => UnitViewCtrlExt.OnUnload(game, gameView, unitView, this);
        public void OnUpdateFourFPS(BaseGame game, BaseGameView gameView, UnitView unitView, float deltaTime) => UnitViewCtrlExt.OnUpdateFourFPS(game, gameView, unitView, this, deltaTime);
        public void OnUnitClicked(BaseGame game, BaseGameView gameView, UnitView unitView) => UnitViewCtrlExt.OnUnitClicked(game, gameView, unitView, this);
    }
}
