using System;
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// The game's units by instance id: makes them with fresh ids and finds them.
    /// </summary>
    public class UnitsManager
    {
        public Dictionary<long, Unit> units = new Dictionary<long, Unit>();

        CoreGame game;

        public UnitsManager(CoreGame game)
        {
            this.game = game;
        }

        /// <summary>
        /// Makes a unit of the template; it is in no room until it enters one.
        /// </summary>
        public Unit Create(string templateId)
        {
            UnitData unitData = UnitData.GetUnitById(templateId);
            if (unitData == null)
            {
                throw new InvalidOperationException("[UnitsManager].Create no unit data: " + templateId);
            }
            Unit unit = new Unit(game, game.NewInstanceId(), unitData);
            units.Add(unit.instanceId, unit);
            return unit;
        }

        public Unit GetUnitByTemplateId(string templateId)
        {
            foreach (Unit unit in units.Values)
            {
                if (unit.templateId == templateId)
                {
                    return unit;
                }
            }
            return null;
        }
    }
}
