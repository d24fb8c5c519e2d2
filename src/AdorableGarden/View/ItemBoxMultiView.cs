using DG.Tweening;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.Audio;
using Miraren.UI;
using Miraren.Util;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.Rendering;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// ItemBoxMultiView; ItemBoxMultiViewExt holds its logic.
    /// </summary>
    public class ItemBoxMultiView : ItemBoxView
    {
        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = (GardenGame)game;
            this.gameView = (GardenGameView)gameView;
            ItemBoxMultiViewExt.OnInitialize(game, gameView, this);
        }

        public void OnUnload() => ItemBoxMultiViewExt.OnUnload(game, gameView, this);

        public void OnClicked() => ItemBoxMultiViewExt.OnClicked(game, gameView, this);

        public void OnModelEventItemBoxUpdated(ModelEventItemBoxUpdatedData eventData) => ItemBoxMultiViewExt.OnModelEventItemBoxUpdated(game, gameView, this, eventData);

        public void OnModelEventItemBoxOverflow(ModelEventItemBoxOverflowData eventData) => ItemBoxMultiViewExt.OnModelEventItemBoxOverflow(game, gameView, this, eventData);

        public void OnModelEventItemBoxMultiDrop(ModelEventItemBoxMultiDropData eventData) => ItemBoxMultiViewExt.OnModelEventItemBoxMultiDrop(game, gameView, this, eventData);

        public Vector3 GetBounceOffWorldPosition() => ItemBoxMultiViewExt.GetBounceOffWorldPosition(this);
    }
}
