/*
 * Gives each of the four max-collect-time idle stats a base value of 1, creating the stat entry
 * first when it is missing; calling it again just resets those base values to 1.
 */
using Miraren;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using Miraren.Util;
using UnityEngine;


namespace Miraren.AdorableGarden.Model
{
  public static class IdleStatsManagerExt
  {
    public static void Init ( IdleStatsManager idleStatsManager )
    {
      idleStatsManager.GetOrAdd( IdleStatsType.MAX_GEM_COLLECT_TIME ).baseValue = new IdleNum( 1 );
      idleStatsManager.GetOrAdd( IdleStatsType.MAX_COIN_COLLECT_TIME ).baseValue = new IdleNum( 1 );
      idleStatsManager.GetOrAdd( IdleStatsType.MAX_WOOD_COLLECT_TIME ).baseValue = new IdleNum( 1 );
      idleStatsManager.GetOrAdd( IdleStatsType.MAX_EXP_COLLECT_TIME ).baseValue = new IdleNum( 1 );
    }
  } // class
} // namespace Miraren.AdorableGarden.Model
