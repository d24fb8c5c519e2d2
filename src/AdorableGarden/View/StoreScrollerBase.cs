using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util.Config;
using Miraren;
using System;
using UnityEngine;
using echo17.EnhancedUI.EnhancedGrid;
using echo17.EnhancedUI.Helpers;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// StoreScrollerBase; StoreScrollerBaseExt holds its logic.
    /// </summary>
    public class StoreScrollerBase : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void OnPostInitialize() => StoreScrollerBaseExt.OnPostInitialize(game, gameView, this);

        public int GetDataIndexByOfferId(string offerId) => StoreScrollerBaseExt.GetDataIndexByOfferId(game, gameView, this, offerId);

        public EnhancedGridCell GetCellByOfferId(string offerId) => StoreScrollerBaseExt.GetCellByOfferId(game, gameView, this, offerId);

        public bool IsCanGetScreenPosByOfferId(string offerId) => StoreScrollerBaseExt.IsCanGetScreenPosByOfferId(game, gameView, this, offerId);

        public Vector2 GetScreenPosByOfferId(string offerId) => StoreScrollerBaseExt.GetScreenPosByOfferId(game, gameView, this, offerId);
    }
}
