/*
 * Changes how many of one LTE card the game holds and announces the change through the game's
 * card-count-changed event.
 */
using Miraren;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.Model
{
  public static class LTEGardenGameExt
  {
    public static void ModifyLTECardCount ( LTEGardenGame lteGardenGame, string staffTemplateId, int delta )
    {
      LTECard card = lteGardenGame.lteCardsManager.GetCardById( staffTemplateId );
      if ( card == null )
      {
        // A card the manager does not yet have is added with count 0 and fetched back before the
        // delta is applied.
        lteGardenGame.lteCardsManager.AddCard( new LTECard( staffTemplateId, -1, 0 ) );
        card = lteGardenGame.lteCardsManager.GetCardById( staffTemplateId );
      }

      int oldCount = card.count;
      card.count += delta;
      // The count never goes below 0: count 2 with delta -5 gives -3, which is raised to 0, and
      // the event reports old 2 and new 0.
      card.count = Mathf.Max( 0, card.count );
      lteGardenGame.ModelEventLTECardCountChanged?.Invoke( EventsData.EventDataPool.instance.GetModelEventLTECardCountChangedData( staffTemplateId, oldCount, card.count ) );
    }

  } // class
} // namespace Miraren.AdorableGarden.Model
