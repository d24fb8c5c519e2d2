/*
 * Defines no effects of its own and only declares the Replace add rule.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.Buff
{
	public class BuffNeighbor : Buff
	{
		public override BuffAddProperty GetBuffAddProperty()
		{
			return BuffAddProperty.Replace;
		}
	}
}
