/*
 * Turns a bake quality into a Bread. A lazily created shared generator caches the last loot table
 * and rebuilds it only when the quality changes. It rolls a bread id with the game's random
 * generator, then asks the buff manager for a bake bonus, starting from 0.
 */
using Miraren.Numeric;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.AI
{
	public class BreadGenerator
	{
		public static BreadGenerator instance;

		public BreadDynamicLootTable lastUseLootTable;

		public BreadGenerator()
		{
		}

		public Bread GenerateBread(GameLogicContext context, SkyNum bakeQuality)
		{
			// A repeated quality reuses the table, so weight balancing and logging run once for
			// each change of quality rather than once per bread.
			if (lastUseLootTable == null || lastUseLootTable.bakeQuality != bakeQuality)
			{
				lastUseLootTable = new BreadDynamicLootTable(bakeQuality);
			}

			var rolledId = lastUseLootTable.Roll(context.game.Random);
			int bonus = SpecialUnitsBuffManager.OnBuffBakeGetBonus(context, rolledId, 0);
			var newBread = new Bread
			{
				breadId = rolledId,
				bonus = bonus
			};
			return newBread;
		}

		public static Bread Generate(GameLogicContext context, SkyNum bakeQuality)
		{
			if (instance == null)
			{
				instance = new BreadGenerator();
			}

			return instance.GenerateBread(context, bakeQuality);
		}
	}
} // End of namespace Miraren.TravellersCafe.AI
