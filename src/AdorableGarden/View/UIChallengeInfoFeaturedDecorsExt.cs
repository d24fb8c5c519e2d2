/*
 * Builds the featured decor section from the house template's default challenge decors, clearing
 * every pooled and special slot before rebuilding. Exactly one decor that is neither wallpaper nor
 * floor gets the single-decor panel. Otherwise wallpaper and floor entries go to their own
 * dedicated slots, and every other decor is taken from the shared pool.
 */
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
  public static class UIChallengeInfoFeaturedDecorsExt
  {

    /// <summary>
    /// Initialize
    /// </summary>
    /// <param name="game"></param>
    /// <param name="gameView"></param>
    /// <param name="info"></param>
    public static void OnInitialize(
      HouseGame game, HouseGameView gameView, 
      UIChallengeInfoFeaturedDecors info)
    {
      // Get featured decors
      var featuredDecors = info.GetHouseTemplate().defaultChallengeDecors;
        
        
      // Clear all and build up
      info.multiDecorPool.ReleaseAll();
      // Wall and floor slots start hidden and unloaded, so they reappear only if this build
      // contains such a decor; when the list is null or empty nothing else runs and
      // singleDecorPanel keeps its previous visibility.
      info.wallInfo.gameObject.SetActive(false);
      info.wallInfo.Unload();
      info.floorInfo.gameObject.SetActive(false);
      info.floorInfo.Unload();
        
        
      // Initialize UI
      if (featuredDecors != null && featuredDecors.Length >= 1)
      {
        // 1 decor only, show a nice panel of it
        bool isToShowSingle = false;
        
        // A lone wallpaper or floor still takes the multi path, so it is shown in its dedicated
        // slot rather than in the single panel.
        if (featuredDecors.Length == 1)
        {
          var decorTemplate = HouseDecorTemplate.GetById(featuredDecors[0].key);
          if ((decorTemplate.decorType != HouseDecorType.Wallpaper) &&
              (decorTemplate.decorType != HouseDecorType.Floor))
          {
            isToShowSingle = true;
          }
        }
        
        
        // Show
        if (isToShowSingle)
        {
          info.singleDecorPanel.SetActive(true);
          info.singleDecorInfo.Initialize(game, gameView,  featuredDecors[0].key);
        }
        
        // Multi-decor feature
        else
        {
          // Hide single
          info.singleDecorPanel.SetActive(false);
          
          // Show multiple
          foreach (var decorPair in featuredDecors)
          {
            var decorTemplate = HouseDecorTemplate.GetById(decorPair.key);
            
            // Wallpaper - special
            if (decorTemplate.decorType == HouseDecorType.Wallpaper)
            {
              // With several wallpapers, each one re-initializes the same slot, which leaves the
              // last one displayed.
              info.wallInfo.gameObject.SetActive(true);
              info.wallInfo.Initialize(game, gameView, decorPair.key);
              continue;
            }
            
            // Floor - special
            if (decorTemplate.decorType == HouseDecorType.Floor)
            {
              info.floorInfo.gameObject.SetActive(true);
              info.floorInfo.Initialize(game, gameView, decorPair.key);
              continue;
            }
            
            // Others - generic
            info.multiDecorPool.Get<UIHouseDecorInfo>()
              .Initialize(game, gameView, decorPair.key);
          }
        }
      }
    }
    
  }

}
