/*
 * A typed wrapper that casts the component CreateOrGetUnitViewComp returns for typeof(T).
 */
using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.View
{
    public partial class UnitView
    {
        public T CreateOrGetUnitViewComp<T>(CoreGame game, CoreGameView gameView) where T : UnitViewComp
        {
            // A component of another type throws InvalidCastException here.
            return (T)CreateOrGetUnitViewComp(game, gameView, typeof(T));
        }
    }
}
