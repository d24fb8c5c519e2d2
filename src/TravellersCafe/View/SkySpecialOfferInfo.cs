using Miraren.TravellersCafe.Core;
using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The info panel of an offer view: the offer it describes, with its name and description.
    /// </summary>
    public class SkySpecialOfferInfo : MonoBehaviour
    {
        public TMP_Text nameText;
        public TMP_Text descText;

        public SkySpecialOffer Offer { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, SkySpecialOffer offer)
        {
            Offer = offer;
            nameText?.SetText(offer?.name);
            descText?.SetText(offer?.desc);
        }
    }
}
