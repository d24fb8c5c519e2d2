/*
 * Holds one offer's widgets and state and forwards initialization, refresh, a throttled update and
 * the offer-seen event to SkySpecialOfferViewController. Awake fills in whatever the prefab left
 * unset, so the same code serves full and blank prefabs. Initialize sets the whole offer context,
 * while Refresh swaps only the offer. Update calls the controller at most once every quarter
 * second, and only once both Game and Offer are set.
 */
using System;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One offer of a set: what it gives, its price (or alternative price), discount, timer and purchased
    /// state; a click selects it (onOfferSelected with the offer id).
    /// </summary>
    public class SkySpecialOfferView : MonoBehaviour
    {
        const float FOUR_FPS_INTERVAL = 0.25f;

        public SkySpecialOfferInfo offerInfo;
        public TMP_Text nameText;
        public TMP_Text descText;
        public Image bgImage;
        public TMP_Text[] textsToChangeColor;
        public SkyAssetSpriteRenderer itemIconRndr;
        public UIChest[] uiBuyItems;
        public GameObject discountPanel;
        public TMP_Text discountText;
        public GameObject[] notPurchasedPanels;
        public GameObject[] purchasedPanels;
        public UIButton button;
        public CanvasGroup purchaseCanvasGroup;
        public TMP_Text purchasedText;
        public UIResource uiCost;
        public UIResource uiAltCost;
        public TMP_Text useAltCostText;
        public GameObject timerPanel;
        public UITimer uiTimer;
        public GameObject lastChanceText;
        public UIAnchor anchorAlert;

        public Action<string> onOfferSelected;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }
        public SkySpecialOfferSetBase OfferSet { get; private set; }
        public SkySpecialOffer Offer { get; private set; }
        public bool IsLastChance { get; private set; }

        /// <summary>
        /// Seconds gathered since the last throttled call. It is reset to zero after each call.
        /// </summary>
        float fourFpsDelta;

        /// <summary>
        /// A blank prefab has no parts: the button (its tap selects the offer), the cost and the alert anchor are made
        /// here, as the prefab's children; its item and panel lists stay empty.
        /// </summary>
        void Awake()
        {
            // Empty arrays keep these fields non-null for any code that loops over them.
            uiBuyItems ??= new UIChest[0];
            notPurchasedPanels ??= new GameObject[0];
            purchasedPanels ??= new GameObject[0];
            // ??= evaluates the right side only when button is null, so a prefab that already has
            // a button gets neither new component. Both added components go on this GameObject
            // itself.
            button ??= gameObject.AddComponent<Button>().gameObject.AddComponent<UIButton>();
            // The listener is added in both cases, so a button that came with the prefab also
            // selects the offer.
            button.onClick.AddListener(OnButtonClick);
            uiCost ??= AddPart<UIResource>("Cost");
            anchorAlert ??= AddPart<UIAnchor>("AnchorAlert");
        }

        T AddPart<T>(string partName) where T : Component
        {
            T part = new GameObject(partName).AddComponent<T>();
            part.transform.SetParent(transform, false);
            return part;
        }

        /// <summary>
        /// isLastChance defaults to false, which is what a store row gets, since
        /// SkySpecialOfferRowView passes no value.
        /// </summary>
        public void Initialize(CoreGame game, CoreGameView gameView, SkySpecialOfferSetBase offerSet, SkySpecialOffer offer, bool isLastChance = false)
        {
            Game = game;
            GameView = gameView;
            OfferSet = offerSet;
            Offer = offer;
            IsLastChance = isLastChance;
            OnInitialize(offer, isLastChance);
        }

        /// <summary>
        /// Refresh leaves OfferSet and IsLastChance as they were and changes only the offer and the
        /// references.
        /// </summary>
        public void Refresh(CoreGame game, CoreGameView gameView, SkySpecialOffer offer)
        {
            Game = game;
            GameView = gameView;
            Offer = offer;
            OnRefresh(offer);
        }

        /// <summary>
        /// Sends a null id when no offer has been set yet.
        /// </summary>
        public void OnButtonClick() => onOfferSelected?.Invoke(Offer?.id);

        void Update()
        {
            // Nothing runs until Initialize or Refresh has set both Game and an offer, and
            // fourFpsDelta does not build up in the meantime.
            if (Game == null || Offer == null)
            {
                return;
            }
            fourFpsDelta += Time.deltaTime;
            // At 60 fps each frame adds about 0.0167 s. The 15th frame reaches 0.25 s, the
            // controller gets the summed delta, and the counter restarts at zero, dropping any
            // time beyond 0.25.
            if (fourFpsDelta >= FOUR_FPS_INTERVAL)
            {
                OnUpdateFourFPS(fourFpsDelta);
                fourFpsDelta = 0f;
            }
        }

        public void OnInitialize(SkySpecialOffer offer, bool isLastChance) => SkySpecialOfferViewController.OnInitialize(Game, GameView, this, offer, isLastChance);
        public void OnRefresh(SkySpecialOffer offer) => SkySpecialOfferViewController.OnRefresh(Game, GameView, this, offer);
        public void OnUpdateFourFPS(float deltaTime) => SkySpecialOfferViewController.OnUpdateFourFPS(Game, GameView, this, deltaTime);
        public void OnViewEventSpecialOfferSeen(ViewEventSpecialOfferSeenData eventData) => SkySpecialOfferViewController.OnViewEventSpecialOfferSeen(Game, GameView, this, eventData);
    }
}
