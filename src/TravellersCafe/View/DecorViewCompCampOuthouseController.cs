/*
 * Drives the outhouse decor's "IsUsing" animator flag and its effects from whether the decor slot
 * holds a child unit. OnInitialize looks up the slot's child unit and routes it through
 * HandleUnitChildUpdated. A null unit clears the flag, while a present unit sets it and turns on
 * one randomly chosen effect. OnUnload clears the flag the same way.
 */
using System;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
	//==================================================
	public class DecorViewCompCampOuthouseController : DecorViewCompController
	{
		public override void OnInitialize(Core.CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
		{
			base.OnInitialize(game, gameView, decorView, comp);

			Model.DecorSlot decorSlot = game.GetDecorSlot(decorView.DecorSlotId);
			Model.Unit unit = game.GetUnitByInstanceId(decorSlot.childUnitId);
			Model.UnitState unitState = unit?.unitState;
			HandleUnitChildUpdated(gameView, game, decorView, comp, unit, unitState);
		}
		public override void OnUnload(Core.CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
		{
			base.OnUnload(game, gameView, decorView, comp);

			Unload(decorView);
		}

		public override void HandleUnitChildUpdated(CoreGameView coreGameView, Core.CoreGame coreGame, DecorView decorView, DecorViewComp comp, Model.Unit unit, Model.UnitState unitState)
		{
			base.HandleUnitChildUpdated(coreGameView, coreGame, decorView, comp, unit, unitState);

			if (unit == null)
			{
				Unload(decorView);
				return;
			}

			decorView.anim?.SetBool("IsUsing", true);

			var compCampOuthouse = comp as DecorViewCompCampOuthouse;
			// Unity's integer Random.Range excludes its maximum, so with three entries index is 0,
			// 1 or 2 and the loop leaves exactly that one effect active and the rest off.
			int index = UnityEngine.Random.Range(0, compCampOuthouse.vfxList.Length);
			for (int i = 0; i < compCampOuthouse.vfxList.Length; i ++)
			{
				compCampOuthouse.vfxList[i].SetActive(i == index);
			}
		}

		private void Unload(DecorView decorView)
		{
			decorView.anim?.SetBool("IsUsing", false);
		}
	}
}
