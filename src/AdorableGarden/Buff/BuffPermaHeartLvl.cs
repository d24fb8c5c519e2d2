/*
 * Declares the Replace add rule and overrides activation, deactivation and the 10 FPS update with
 * empty bodies, so this buff changes no stat itself.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.Util;

namespace Miraren.AdorableGarden.Buff
{
	public class BuffPermaHeartLvl : Buff
	{
		private double mulApplied = 1.0;
		public override BuffAddProperty GetBuffAddProperty()
		{
			return BuffAddProperty.Replace;
		}
		public override void OnBuffActivate(LogicContext context)
		{
		}
		public override void OnBuffDeactivate(LogicContext context)
		{
		}
		protected override void OnBuffUpdate10FPSInternal(LogicContext context, float deltaTime)
		{
		}
	}
}
