using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// HUD widget of the heart level and the hearts towards the next; a tap opens the heart-level view.
    /// </summary>
    public class ResourceHeartLvlView : MonoBehaviour
    {
        public TMP_Text heartLvlText;
        public UIProgressBar progressBar;
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            ResourceHeartLvlViewExt.OnInitialize(game, gameView, this);
        }

        public void OnButtonClick() => ResourceHeartLvlViewExt.OnButtonClick(game, gameView, this);
        public void OnModelEventHeartLvlUp(ModelEventHeartLvlUpData eventData) => ResourceHeartLvlViewExt.OnModelEventHeartLvlUp(game, gameView, this, eventData);
    }
}
