using System;
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One offer of the endless chain: its item, cost button and claimable or locked look; a
    /// press reports the offer's index through onButtonClick (EndlessOfferItemViewExt).
    /// </summary>
    public class EndlessOfferItemView : MonoBehaviour
    {
        public UIChestInfo itemInfo;
        public UICostButton costButton;
        public Animator buttonAnim;
        public SpriteSelector[] statusSpriteSelectors;
        public GameObject lockPanel;
        public CurveFollow curveFollow;
        public Action<int> onButtonClick;
        public SkyEndlessOffer Offer;

        public void Initialize(GardenGame game, GardenGameView gameView, SkyEndlessOffer offer)
        {
            Offer = offer;
            EndlessOfferItemViewExt.Initialize(game, gameView, this, offer);
        }

        public void Unload()
        {
            itemInfo.Unload();
            costButton.Unload();
            onButtonClick = null;
            Offer = null;
        }

        public void SetIsCanClaim(bool isCanClaim) => EndlessOfferItemViewExt.SetIsCanClaim(this, isCanClaim);

        public void OnButtonClick() => EndlessOfferItemViewExt.OnButtonClick(this);
    }
}
