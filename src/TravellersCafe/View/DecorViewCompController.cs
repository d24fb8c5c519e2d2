using System.Collections;

namespace Miraren.TravellersCafe.View
{
	/// <summary>
	/// Instances of DecorViewCompController subclasses are created on demand and cached in the
	/// static DecorViewCompController::DecorViewCompTypeToController dictionary, keyed by the
	/// type of the DecorViewComp object passed into DecorViewCompController::GetDecorViewCompController().
	///
	/// Via the DecorViewCompControllerManager, which forwards on to the DecorViewCompController::OnInitialize().
	///
	/// Remember to define this in the logic project as DecorViewCompNameController in the Miraren.TravellersCafe.View namespace.
	/// </summary>
	public abstract class DecorViewCompController
	{
		/// <summary>
		/// One shared controller per comp type, kept static, so controllers must hold no per-decor
		/// state; per-instance data lives on the comp.
		/// </summary>
		private static System.Collections.Generic.Dictionary<System.Type, DecorViewCompController> DecorViewCompTypeToController =
			new System.Collections.Generic.Dictionary<System.Type, DecorViewCompController>();

		/// <summary>
		/// Gets or creates a DecorViewCompController object corresponding to the DecorViewComp-derived type
		/// of the DecorViewComp object passed in.
		/// </summary>
		public static DecorViewCompController GetDecorViewCompController(DecorViewComp comp)
		{
			System.Type compType = comp.GetType();
			if (!DecorViewCompTypeToController.ContainsKey(compType))
			{
				// The controller is found by naming convention: a comp type DecorViewCompFoo maps
				// to DecorViewCompFooController in this namespace.
				string controllerTypeName = "Miraren.TravellersCafe.View." + compType.Name + "Controller";
				System.Type controllerType = System.Type.GetType(controllerTypeName);
				if (controllerType == null)
				{
					// Only logs; CreateInstance then throws on the null type and nothing is
					// cached, so the lookup is retried next call.
					SkyDebug.LogError(controllerTypeName + " must be defined in the logic project");
				}
				// Needs a public parameterless constructor.
				DecorViewCompController compController = System.Activator.CreateInstance(controllerType) as DecorViewCompController;
				DecorViewCompTypeToController.Add(compType, compController);
			}
			return DecorViewCompTypeToController[compType];
		}

		public virtual void OnInitialize(Core.CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
		{
			Model.DecorSlot decorSlot = game.GetDecorSlot(decorView.DecorSlotId);
			if (decorSlot != null)
			{
				// Replays the current slot state as a transition from null, so subclasses build
				// visuals the same way as on a live change.
				gameView.StartCoroutine(OnDecorSlotStateChanged(game, gameView, decorView, comp, null, decorSlot.decorSlotState));
			}
		}

		public virtual void OnUnload(Core.CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
		{
		}

		public virtual void OnUpdate10FPS(Core.CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
		{
		}

		public virtual void HandleUnitChildUpdated(CoreGameView coreGameView, Core.CoreGame coreGame, DecorView decorView, DecorViewComp comp, Model.Unit unit, Model.UnitState unitState)
		{
		}

		public virtual IEnumerator HandleChildUnitStateUpdated(CoreGameView gameView, DecorView decorView, DecorViewComp comp, UnitView unitView, Model.UnitState oldState, Model.UnitState newState)
		{
			yield break;
		}

		public virtual IEnumerator OnDecorSlotStateChanged(Core.CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp, Model.DecorSlotState oldState, Model.DecorSlotState newState)
		{
			yield break;
		}
	}
}
