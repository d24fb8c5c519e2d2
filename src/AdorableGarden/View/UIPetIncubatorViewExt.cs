/*
 * Drives the pet incubator screen of a pet event, using static helpers that read the event state
 * from GardenGame and write it into the UIPetIncubatorView widgets. Initialize builds every panel
 * once, OnUpdateFourFPS keeps the timers current, and the OnModelEvent handlers refresh only the
 * panels that a model change affects. Player actions never change the model here: adopting,
 * feeding, renaming and evolving are sent as view events on GardenGameView, and the result comes
 * back through the model event handlers. Coroutines started on the view run the feed hold loop,
 * the food stack animation, the hold hint and the delayed rewards. Their handles live on the view,
 * so they must be stopped and cleared together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using I2.Loc;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Analytics;
using Miraren.Audio;
using Miraren.Numeric;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.UI.MetaUI;
using Miraren.Util;
using TMPro;
using UnityEngine;
using Miraren.AdorableGarden.AI;
using Miraren.View;

namespace Miraren.AdorableGarden.View
{
    public static class UIPetIncubatorViewExt
    {
        /// <summary>
        /// Format strings that are filled lazily with ??= the first time they are needed, then
        /// shared by every incubator view for the rest of the session.
        /// </summary>
        private static string STR_EVOLUTION_LEVEL;
        private static string STR_CRATE_COUNT;
        /// <summary>
        /// Data store key for the food count last shown. On reopen the stack starts from this
        /// count, so food gained while the screen was closed animates in instead of appearing at
        /// once.
        /// </summary>
        private const string KEY_LAST_FOOD_COUNT = "LastFoodCountSeen";

        private static readonly Color petHiddenIconColor = new Color(0f, 0f, 0f, 0.5f);
        private static readonly Color petRevealedIconColor = Color.white;
        /// <summary>
        /// Hashed once so that every feed animation can trigger the bounce without looking up the
        /// string again.
        /// </summary>
        private static readonly int BounceTriggerHash = Animator.StringToHash("Bounce");

        #region PUBLIC API
        /// <summary>
        /// Order matters here. The panels are filled first, then UpdateFeedAndAdoptButtons and
        /// CheckAndTriggerEvolve read the level state that is now shown. StopFeed runs last, so a
        /// reused view starts with no feed loop and the IsFeedStarted flag cleared.
        /// </summary>
        public static void Initialize(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            // [Analytics] Check if event view opened
            {
                string eventId = game.petEventManager.eventId;
                // Logs the analytics entry only when an event is running and its opened flag is
                // still unset. The flag is not set in this method.
                if (!string.IsNullOrEmpty(eventId) && !game.petEventManager.wasEventOpened)
                {
                    SkyAnalyticsSubManager.LogCustomEvent(
                        "PetEventEntered",
                        new KeyValuePair<string, object>("eventId", AnalyticsEventIdUtil.Normalize(eventId)));
                }
            }

            gameView.ViewEventPetIncubatorOpened?.Invoke(EventDataPool.instance.GetViewEventPetIncubatorOpenedData());

            InitializePet(game, gameView, petView);
            InitializeName(game, gameView, petView);
            InitializeEvolveAndLvlText(game, gameView, petView);
            InitializeXpBar(game, gameView, petView);
            InitializeEvolveBar(game, gameView, petView);
            InitializeFoodStack(game, gameView, petView);
            UpdateTrainerTimer(game, gameView, petView);
            UpdateCratesCount(game, gameView, petView);
            InitializeProps(game, gameView, petView);
            UpdateFeedAndAdoptButtons(game, gameView, petView);
            CheckAndTriggerEvolve(game, gameView, petView);
            InitializeOffers(game, gameView, petView);
            UpdateEventTimer(game, gameView, petView);
            
            // The last chance panel follows IsLastChance on every initialize, so a reused view
            // never keeps the state of an earlier session.
            if (petView.IsLastChance)
            {
                petView.lastChancePanel.SetActive(true);
            }
            else
            {
                petView.lastChancePanel.SetActive(false);
            }
            
            StopFeed(petView);
        }

        /// <summary>
        /// Hands the open notice to the event controller picked by the type of the current event
        /// definition. OnClose does the same for closing.
        /// </summary>
        public static void OnOpen(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            PetEventController petCtrl = PetEventController.GetPetEventController(PetEventDef.GetById(game.petEventManager.eventId).type);
            petCtrl.OnIncubatorViewOpen(game);
        }

        public static void OnClose(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            PetEventController petCtrl = PetEventController.GetPetEventController(PetEventDef.GetById(game.petEventManager.eventId).type);
            petCtrl.OnIncubatorViewClose(game);
        }
        
        /// <summary>
        /// Releases pooled widgets and loaded renderers, then stops every coroutine on the view.
        /// The stored handles and IsFeedStarted are cleared afterwards, so a later StopFeed or
        /// UpdateFoodStack never stops a coroutine that has already ended.
        /// </summary>
        public static void OnUnload(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            petView.petInfo?.Unload();
            petView.foodStackView?.Unload();
            petView.anchorFeedAlert?.Unload();
            petView.anchorAdoptLock?.Unload();
            petView.levelWidgetPool?.ReleaseAll();
            
            petView.curEvolveWidget?.Unload();
            petView.nextEvolveWidget?.Unload();
            petView.curPetInfo?.Unload();
            petView.nextPetInfo?.Unload();
            petView.nextEvoRewardRndr?.Unload();
            
            foreach (StoreItemCell cell in petView.offerCells)
            {
                cell?.Unload();
            }
            
            petView.foodFlyUpPool?.ReleaseAll();
            
            petView.StopAllCoroutines();
            petView.IsFeedStarted = false;
            petView.FeedCoroutine = null;
            petView.FoodStackWaitCoroutine = null;
        }
        
        public static void OnCloseButtonClick(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            // Outside last chance the close is immediate. In last chance a warning dialog may come
            // first, and its confirm callback is RequestClose.
            if (petView.IsLastChance)
            {
                 // Check if player still has enough gems to buy an offer, if yes then ask for purchasing, else skip XP buying
                 bool hasEnoughGemsToBuyOffers = false;
                 SkySpecialOfferSetBase[] offers = game.storeManager.skyStoreData.petDailySets;
                 foreach (SkySpecialOfferSetBase offerSet in offers)
                 {
                     foreach (SkySpecialOffer offer in offerSet.offers)
                     {
                         if (game.IsHaveEnough(offer.cost))
                         {
                             hasEnoughGemsToBuyOffers = true;
                             break;
                         }
                     }
                     if (hasEnoughGemsToBuyOffers)
                     {
                         break;
                     }
                 }

                 // When no offer is affordable, the flag is also set by any daily offer that has
                 // purchases left (boughtCount below maxPurchaseCount). So the dialog appears if
                 // one offer is affordable or one is not sold out, and the close is immediate only
                 // when every offer is both unaffordable and sold out.
                 if (!hasEnoughGemsToBuyOffers)
                 {
                     foreach (SkySpecialOfferSetBase offerSet in offers)
                     {
                         foreach (SkySpecialOffer offer in offerSet.offers)
                         {
                             if (offer.boughtCount < offer.maxPurchaseCount)
                             {
                                hasEnoughGemsToBuyOffers = true;
                                break;
                             }
                         }
                         if (hasEnoughGemsToBuyOffers)
                         {
                             break;
                         }
                     }
                 }

                 if (hasEnoughGemsToBuyOffers)
                 {
                     PetEventController petCtrl = PetEventController.GetPetEventController(PetEventDef.GetById(game.petEventManager.eventId).type);
                     OverlaySubView overlayView = MetaManager.instance.view.GetSubView<OverlaySubView>();
                     // The dialog prefab comes from the event controller, so each event type can
                     // supply its own warning.
                     UIOverlayDialog dialog = overlayView.Create<UIOverlayDialog>(petCtrl.GetLastChanceWarningDialogPrefab());
                     dialog.Initialize(default, petView.RequestClose);

                     {
                         UIUnitInfo unitInfo = dialog.GetComponent<UIUnitInfo>();
                         // Fills the optional UIUnitInfo on the dialog with the trainer unit
                         // template. A dialog prefab without that component is skipped by the
                         // null-conditional call.
                         unitInfo?.Initialize(game, gameView, "PetTrainerTowerUnitTemplate");
                     }

                     overlayView.Open(dialog);
                 }
                 else
                 {
                     petView.RequestClose();
                 }
            }
            else
            {
                petView.RequestClose();
            }
        }

        /// <summary>
        /// Called on a periodic low-rate update. Only the time-based parts are refreshed here: the
        /// trainer line, the event countdown and the grandma sub-view.
        /// </summary>
        public static void OnUpdateFourFPS(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            UpdateTrainerTimer(game, gameView, petView);
            UpdateEventTimer(game, gameView, petView);
            UIPetGrandmaViewExt.OnUpdateFourFPS(game, gameView, petView.grandmaView);
        }

        public static void OnAdoptButtonClick(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            if (!game.IsPetAdopted())
            {
                // CheckCanAdoptPet returns null or empty when adoption is allowed and a reason
                // string otherwise. Only the allowed case sends the adopt request, and the result
                // arrives later through OnModelEventPetAdopted.
                if (string.IsNullOrEmpty(game.CheckCanAdoptPet()))
                {
                    // Adopt pet success
                    gameView.ViewEventPetAdoptRequested?.Invoke(EventDataPool.instance.GetViewEventPetAdoptRequestedData());
                }
                else
                {
                    PetEventController petCtrl = PetEventController.GetPetEventController(PetEventDef.GetById(game.petEventManager.eventId).type);
                    // Shows the level needed to adopt, taken from the tier the controller uses for
                    // adoption. Levels are zero based here, so 1 is added for display: a required
                    // level of 9 appears as 10.
                    int adoptEvoTier = PetEventController.GetAdoptEvoTier();
                    int requiredLvl = petCtrl.GetLvlbyEvoTier(adoptEvoTier);
                    SystemTextSubView systemTextSubView = MetaManager.instance.view.GetSubView<SystemTextSubView>();
                    systemTextSubView.ShowSystemText(new StringParamLoc(ScriptLocalization.Pet_Event.AdoptationLvl, requiredLvl + 1));
                }
            }
            else
            {
                SkyDebug.LogError("[UIPetIncubatorViewExt].OnAdoptButtonClick Already adopted");
            }
        }

        public static void OnNameEditButtonClick(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            Pet pet = game.petEventManager.eventPet;
            // The callback only sends the rename request. The label changes once
            // OnModelEventPetNameChanged reports the same templateId.
            UIPetNameChangeDialogExt.OpenNameChangeDialog(game, gameView, pet, (name) =>
            {
                gameView.ViewEventPetNameChangeRequested?.Invoke(EventDataPool.instance.GetViewEventPetNameChangeRequestedData(pet.templateId, name, true));
            });
        }

        public static void OnCrateInfoButtonClick(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            TooltipSubView tooltipView = MetaManager.instance.view.GetSubView<TooltipSubView>();
            tooltipView.OpenTooltip(petView.cratesInfoPosition, ScriptLocalization.Pet_Crates.Name, ScriptLocalization.Pet_Crates.Desc);
        }

        public static void OnModelEventResourceUpdated(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView, ModelEventResourceUpdatedData eventData)
        {
            // Only event food changes matter to this screen. The count and the animated stack are
            // refreshed on every change.
            if (eventData.specType == SpecType.PetEventItemFood)
            {
                UpdateFoodStack(game, gameView, petView);
                int newValue = IdleNumUtil.RoundToInt(eventData.newValue);
                // Buttons are refreshed only when food rises or drops to zero (or below) after
                // rounding, because only then can the feed alert turn on or off. A spend that
                // leaves food above zero keeps the alert as it was.
                if (newValue > eventData.oldValue || newValue <= 0)
                {
                    UpdateFeedAndAdoptButtons(game, gameView, petView);
                }
            }
        }

        public static void OnModelEventPetEventIdChanged(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView, ModelEventPetEventIdChangedData eventData)
        {
            petView.RequestClose();
        }

        public static void OnModelEventOwnedPetUpdated(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView, ModelEventOwnedPetUpdatedData eventData)
        {
        }

        /// <summary>
        /// A level change keeps the evolve bar layout and calls UpdateEvolveBar, not
        /// InitializeEvolveBar. The level widgets are rebuilt only when OnModelEventPetEvolved
        /// reports a new tier.
        /// </summary>
        public static void OnModelEventPetLvlUpdated(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView, ModelEventPetLvlUpdatedData eventData)
        {
            SkyDebug.Log("[UIPetIncubatorViewExt].OnModelEventPetLvlUpdated");
            InitializeEvolveAndLvlText(game, gameView, petView);
            InitializeXpBar(game, gameView, petView);
            UpdateEvolveBar(game, gameView, petView);
            CheckAndTriggerEvolve(game, gameView, petView);
            UpdateFeedAndAdoptButtons(game, gameView, petView);
        }

        /// <summary>
        /// Looks for the widget whose Level equals the claimed level + 1, checking the current
        /// evolve widget first, then the next evolve widget, then the pooled in-between widgets.
        /// Every widget passed on the way has its reward-complete state refreshed.
        /// </summary>
        public static void OnModelEventPetLvlRewardClaimed(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView, ModelEventPetLvlRewardClaimedData eventData)
        {
            SkyDebug.Log("[UIPetIncubatorViewExt].OnModelEventPetLvlRewardClaimed");
            UIPetLevelWidget targetWidget = null;
            UIPetLevelWidgetExt.RefreshRewardCompleteState(game, gameView, petView.curEvolveWidget);
            if (petView.curEvolveWidget.Level == eventData.level + 1)
            {
                targetWidget = petView.curEvolveWidget;
            }
            UIPetLevelWidgetExt.RefreshRewardCompleteState(game, gameView, petView.nextEvolveWidget);
            if (targetWidget == null && petView.nextEvolveWidget.Level == eventData.level + 1)
            {
                targetWidget = petView.nextEvolveWidget;
            }
            
            List<UIPetLevelWidget> widgets = petView.levelWidgetPool.GetActiveObjects<UIPetLevelWidget>();
            foreach (UIPetLevelWidget widget in widgets)
            {
                UIPetLevelWidgetExt.RefreshRewardCompleteState(game, gameView, widget);
                if (targetWidget == null && widget.Level == eventData.level + 1)
                {
                    targetWidget = widget;
                }
            }
            
            if (targetWidget != null)
            {
                LootGainSubView lootGainView = MetaManager.instance.view.GetSubView<LootGainSubView>();
                // Converts the widget's world position to screen space with the canvas camera, so
                // the ordinary fly-up starts at the widget that was claimed.
                Vector2 reward_start_pos = petView.GetCanvas().worldCamera.WorldToScreenPoint(targetWidget.transform.position);
                // A claim on either evolve widget is the tier reward. It waits for the evolve
                // ceremony and the chest opening in a coroutine, instead of flying up at once.
                if (targetWidget == petView.nextEvolveWidget || targetWidget == petView.curEvolveWidget)
                {
                    // This is the evolve level, we should get the final reward
                    petView.StartCoroutine(WaitCeremonyAndGetFinalReward(game, gameView, petView, eventData));
                }
                else
                {
                    lootGainView.FlyUpLoot(game, gameView, eventData.reward, reward_start_pos, null);
                    lootGainView.FlyUpLootLabel(game, gameView, eventData.reward, reward_start_pos, petView.transform as RectTransform);
                    
                    AudioUtil.PlaySound("SFX_RewardGain_Quick");
                }
            }
            
            // The hearts effect plays on every claim, even when no widget matched.
            petView.heartsVFX?.Play();
        }

        /// <summary>
        /// Waits until the incubator is the front overlay again, plays the chest opening for the
        /// reward, waits for it to end, and then flies the loot up from the middle of the screen. A
        /// null reward ends the coroutine at once.
        /// </summary>
        private static IEnumerator WaitCeremonyAndGetFinalReward(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView, ModelEventPetLvlRewardClaimedData eventData)
        {
            if (eventData.reward == null)
                yield break;
                
            // Wait for self overlay to be on top of previous overlay
            OverlaySubView overlayView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            // Checks every 0.2 s. The loop also ends if the view is destroyed or closed, and in
            // that case the chest still plays.
            while (petView != null && petView.IsOpen)
            {
                yield return new WaitForSeconds(0.2f);
                if (overlayView.GetFrontOverlay() == petView)
                {
                    break;
                }
            }
                
            List<LootChest> lootChests = new List<LootChest>() { eventData.reward };
            
            UIChestOpeningView chestOpeningView 
                = UIChestOpeningViewExt.PlayChestOpening(game, gameView, lootChests);
            // Waits for the chest animation to finish, then for its view to close, so the fly-up
            // never shows under the chest screen.
            while (chestOpeningView.IsPlaying)
            {
                yield return null;
            }
            while (chestOpeningView?.IsOpen == true)
            {
                yield return null;
            }
                
            LootGainSubView lootGainView = MetaManager.instance.view.GetSubView<LootGainSubView>();
            // Integer division centres the start point. On a 1080×1920 screen it is (540, 960).
            Vector2 reward_start_pos = new Vector2(Screen.width / 2, Screen.height / 2);
            lootGainView.FlyUpLoot(game, gameView, eventData.reward, reward_start_pos, null);
        }

        /// <summary>
        /// XP changes never alter the tier span, so only the XP bar and the evolve bar fill are
        /// redrawn.
        /// </summary>
        public static void OnModelEventPetXpUpdated(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView, ModelEventPetXpUpdatedData eventData)
        {
            InitializeXpBar(game, gameView, petView);
            UpdateEvolveBar(game, gameView, petView);
        }

        public static void OnModelEventPetEvolved(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView, ModelEventPetEvolvedData eventData)
        {
            SkyDebug.Log("[UIPetIncubatorViewExt].OnModelEventPetEvolved");
            // A new tier changes the pet model, the tier text, the evolve bar span with its level
            // widgets, the props and the button states, so all of them are rebuilt.
            InitializePet(game, gameView, petView);
            InitializeEvolveAndLvlText(game, gameView, petView);
            InitializeEvolveBar(game, gameView, petView);
            InitializeProps(game, gameView, petView);
            UpdateFeedAndAdoptButtons(game, gameView, petView);
            
            // The ceremony opens only when this evolution leaves no choices pending. With choices
            // pending, feeding stays blocked (see IsFeedButtonActive) until a choice is made.
            if (eventData.evoChoices == null || eventData.evoChoices.Length == 0)
            {
                UIPetEvolveCeremonyExt.OpenCeremony(game, gameView);
            }
        }

        public static void OnModelEventPetAdopted(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView, ModelEventPetAdoptedData eventData)
        {
            SkyDebug.Log("[UIPetIncubatorViewExt].OnModelEventPetAdopted");
            UpdateFeedAndAdoptButtons(game, gameView, petView);
        }

        public static void OnModelEventPetNameChanged(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView, ModelEventPetNameChangedData eventData)
        {
            // Only a rename of this event's pet refreshes the label. Renames of other pets are
            // ignored.
            if (eventData.templateId == game.petEventManager.eventPet.templateId)
            {
                InitializeName(game, gameView, petView);
            }
        }

        private static void InitializeName(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            string petName = game.petEventManager.eventPet.name;
            // An unnamed pet shows "???" with no edit button, so renaming is offered only once the
            // pet has a name.
            if (string.IsNullOrEmpty(petName))
            {
                petView.nameText.SetText("???");
                petView.nameEditButton.gameObject.SetActive(false);
            }
            else
            {
                petView.nameText.SetText(petName);
                petView.nameEditButton.gameObject.SetActive(true);
            }
        }

        private static void InitializePet(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            Pet pet = game.petEventManager.eventPet;
            petView.petInfo.Initialize(game, gameView, pet);
        }

        private static void InitializeFoodStack(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            // The stack is first set to the smaller of the current count and the last count shown.
            // UpdateFoodStack then animates it up to the current count. Example: last seen 10 and
            // now 25, so the stack starts at 10 and animates to 25. If food fell, it starts at the
            // lower current count.
            int current_foodCount = (int)game.petEventManager.resourceManager.Get(SpecType.PetEventItemFood);
            int lastFoodCount = game.petEventManager.GetDataStoreValue<int>(KEY_LAST_FOOD_COUNT);
            int usedCount = Mathf.Min(current_foodCount, lastFoodCount);
            
            petView.foodCountText.SetText(StringUtil.ToString(usedCount, null, false, 2.2f));
            
            // The event id's string hash is the stack view id, so each event gets its own stack
            // identity.
            int viewId = game.petEventManager.eventId.GetHashCode();
            ItemStackViewExt.Initialize(petView.foodStackView, viewId, usedCount);
            
            UpdateFoodStack(game, gameView, petView);
        }
        
        /// <summary>
        /// The count text changes at once, but the stack animation waits until the screen is
        /// frontmost. Any earlier wait is stopped first, so only the newest target count is
        /// animated. The stored count is written now, even before the animation has run.
        /// </summary>
        private static void UpdateFoodStack(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            int current_foodCount = (int)game.petEventManager.resourceManager.Get(SpecType.PetEventItemFood);
            int lastFoodCount = game.petEventManager.GetDataStoreValue<int>(KEY_LAST_FOOD_COUNT);
            
            petView.foodCountText.SetText(StringUtil.ToString(current_foodCount, null, false, 2.2f));
            
            if (petView.FoodStackWaitCoroutine != null)
            {
                petView.StopCoroutine(petView.FoodStackWaitCoroutine);
            }
            petView.FoodStackWaitCoroutine = petView.StartCoroutine(WaitToSetFoodStack(game, gameView, petView, current_foodCount));
            
            game.petEventManager.SetDataStoreValue(KEY_LAST_FOOD_COUNT, current_foodCount);
        }

        /// <summary>
        /// Polls every frame until this view is the front overlay, so the count animation is not
        /// played behind another dialog. The handle is cleared at the end so UpdateFoodStack does
        /// not stop a finished coroutine.
        /// </summary>
        private static IEnumerator WaitToSetFoodStack(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView, int targetCount)
        {
            OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            
            // Wait until this View is open && able to be interacted
            while (!overlaySubView.IsFrontOverlay(petView))
            {
                yield return null;
            }
            
            // Animate stack and count
            ItemStackViewExt.SetCountAnimated(petView.foodStackView, targetCount);
            petView.FoodStackWaitCoroutine = null;
        }

        private static void UpdateTrainerTimer(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            PetEventDef petEventDef = PetEventDef.GetById(game.petEventManager.eventId);
            // When the event is inactive or in last chance, the trainer line shows a fixed last
            // chance text and no timer.
            if (!petEventDef.IsActive() || petView.IsLastChance)
            {
                petView.trainerTitleText.SetText(ScriptLocalization.Pet_Event.TrainerVisit);
                petView.trainerValueText.SetText(ScriptLocalization.LiveEvent_Shared.LastChance);
                return;
            }
            
            PetEventController petCtrl = PetEventController.GetPetEventController(petEventDef.type);
            string templateId = "PetTrainerTowerUnitTemplate";
            if (string.IsNullOrEmpty(templateId))
            {
                petView.trainerValueText.gameObject.SetActive(false);
            }
            else
            {
                petView.trainerValueText.gameObject.SetActive(true);
                // Three states are possible: the trainer unit is already present, a spawn chance
                // above zero is shown as a whole percentage (0.35 becomes 35), or else a countdown
                // runs to the next show time from the controller.
                if (game.IsHaveUnitByTemplateId(templateId))
                {
                    petView.trainerTitleText.SetText(ScriptLocalization.Pet_Event.TrainerVisit);
                    petView.trainerValueText.SetText(ScriptLocalization.LiveEvent_Shared.GuestVisiting);
                }
                else
                {
                    float spawnChance = petCtrl.GetSpecialGuestChance(game);
                    if (spawnChance > 0)
                    {
                        petView.trainerTitleText.SetText(ScriptLocalization.Pet_Event.TrainerVisit);
                        petView.trainerValueText.SetText(new StringParamLoc(ScriptLocalization.LiveEvent_Shared.GuestVisitChance, MathUtil.RoundToInt(spawnChance * 100f)));
                    }
                    else
                    {
                        DateTimeOffset spawnAt = DateTimeOffset.FromUnixTimeSeconds(petCtrl.GetFestivalSpecialGuestNextShowAt(game));
                        petView.trainerTitleText.SetText(ScriptLocalization.LiveEvent_Shared.GuestVisitNext);
                        // The next show time is Unix seconds turned into DateTimeOffset and
                        // compared with server time, so local clock changes do not affect the
                        // countdown.
                        TimeSpan timeLeft = spawnAt - ServerTimeSubManager.serverTimeNow;
                        petView.trainerValueText.SetText(timeLeft.GetTimeSpanString());
                    }
                }
            }
        }

        private static void UpdateCratesCount(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            // Shows crates collected so far, found as the maximum minus the charges left. Example:
            // a maximum of 10 with 3 charges left gives "7/10", with the first number drawn
            // larger.
            string strFormat = STR_CRATE_COUNT ??= "<size=+10>{0}/</size>{1}";
            int curCnt = game.petEventManager.GetFloorCrateCharges();
            int maxCnt = game.petEventManager.GetMaxCratesToSpawn();
            int collectedCnt = maxCnt - curCnt;
            petView.cratesValueText.SetText(new StringParamLoc(strFormat, collectedCnt, maxCnt));
        }
        
        /// <summary>
        /// The adopt button is hidden once the pet is adopted. Before that it is shown, with a lock
        /// while adoption is still refused. When adoption is possible the feed button is hidden, so
        /// the player can only adopt.
        /// </summary>
        private static void UpdateFeedAndAdoptButtons(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            // Visual for Adopt button
            bool isPassAdopted = false;
            if (game.IsPetAdopted())
            {
                petView.adoptButton.gameObject.SetActive(false);
            }
            else
            {
                isPassAdopted = string.IsNullOrEmpty(game.CheckCanAdoptPet());
                petView.adoptButton.gameObject.SetActive(true);
                petView.anchorAdoptLock.AddOrRemoveChild(!isPassAdopted);
            }

            if (isPassAdopted)
            {
                petView.feedButton.gameObject.SetActive(false);
                return;
            }
            petView.feedButton.gameObject.SetActive(true);
            
            // Visual for Feed
            bool isShowFeedAlert = false;
            // The feed alert needs the button to be active and at least one food after rounding.
            // An inactive button also gets ButtonState.INACTIVE.
            bool isActive = IsFeedButtonActive(game, gameView, petView, out _, out _);
            
            if (isActive 
                && IdleNumUtil.RoundToInt(game.petEventManager.resourceManager.Get(SpecType.PetEventItemFood)) > 0)
            {
                isShowFeedAlert = true;
            }
            
            petView.anchorFeedAlert.AddOrRemoveChild(isShowFeedAlert);
            petView.feedButton.button.buttonState = isActive ? ButtonState.NORMAL : ButtonState.INACTIVE;
        }

        /// <summary>
        /// The countdown to the event end is hidden when the event is inactive or in last chance.
        /// </summary>
        private static void UpdateEventTimer(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            PetEventDef petEventDef = PetEventDef.GetById(game.petEventManager.eventId);
            if (!petEventDef.IsActive() || petView.IsLastChance)
            {
                petView.timerPanel.gameObject.SetActive(false);
                return;
            }

            petView.timerPanel.gameObject.SetActive(true);
            // Seconds left are endAt minus the current server Unix time. A negative value closes
            // the screen. Example: endAt 1000 seconds ahead shows 16:40 in whatever form
            // GetTimeSpanString uses.
            long curEndAt = (petEventDef.endAt - ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds());
            if (curEndAt < 0)
            {
                petView.RequestClose();
                return;
            }
            petView.timerText.SetText(TimeSpan.FromSeconds(curEndAt).GetTimeSpanString());
        }

        private static void InitializeEvolveAndLvlText(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            int tier = game.petEventManager.eventPet.tier;
            int lvl = game.petEventManager.petLvl;
            
            // Joins the evolution name of the pet's tier with a short level label. petLvl is zero
            // based, so level 4 is shown as level 5.
            string strFormat = STR_EVOLUTION_LEVEL ??= "{0} ({1})";
            string evoName = PetEventGardenAISubControllerExt.GetPetEvolutionName(tier);
            StringParamLoc text = new StringParamLoc(strFormat, evoName, new StringParamLoc(ScriptLocalization.Common.LevelNumShort, lvl + 1));
            petView.evolveAndLevelText.SetText(text);
        }

        private static void InitializeXpBar(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            PetEventController petCtrl = PetEventController.GetPetEventController(PetEventDef.GetById(game.petEventManager.eventId).type);
            int curLvl = game.petEventManager.petLvl;
            int maxLvl = petCtrl.GetPetMaxLvl();
            // At or above the maximum level the bar is filled with a value of 1 out of 1, and the
            // text reads Max instead of an XP count.
            if (curLvl >= maxLvl)
            {
                petView.curLevelBar.UpdateMaxValue(1);
                petView.curLevelBar.UpdateValue(1);
                petView.curXpText.SetText(ScriptLocalization.Word.Max);
                return;
            }
            
            int curXp = game.petEventManager.petXp;
            // The XP needed is looked up for the current level, and the bar is scaled to that
            // value, so it restarts empty at every level.
            int maxXp = petCtrl.GetPetXpNeededToLvl(curLvl);
            petView.curLevelBar.UpdateMaxValue(maxXp);
            petView.curLevelBar.UpdateValue(curXp);
            
            StringParamLoc xpTxt = new StringParamLoc(ScriptLocalization.Common.CountOverCount, curXp, maxXp);
            petView.curXpText.SetText(xpTxt);
        }

        private static void InitializeEvolveBar(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            PetEventController petCtrl = PetEventController.GetPetEventController(PetEventDef.GetById(game.petEventManager.eventId).type);
            int curLvl = game.petEventManager.petLvl;
            int maxLvl = petCtrl.GetPetMaxLvl();
            // The tier is found from the current level and clamped to one below the tier of the
            // maximum level. This way a next tier always exists to draw, and a fully evolved pet
            // keeps showing its final span.
            int curTier = petCtrl.GetEvoTierByLvl(curLvl);
            
            int maxTier = petCtrl.GetEvoTierByLvl(maxLvl);
            if (curTier >= maxTier)
            {
                curTier = maxTier - 1;  // Min set to previous ceremony lvl
            }

            int curMinLvl = petCtrl.GetLvlbyEvoTier(curTier);
            // The bar covers the levels from the current tier's first level up to the next tier's
            // first level. Example: tiers starting at levels 4 and 9 give a step of 1/5 = 0.2 per
            // level.
            int nextMinLvl = petCtrl.GetLvlbyEvoTier(curTier + 1);
            
            UIPetLevelWidgetExt.Initialize(game, gameView, petView.curEvolveWidget, curTier, curMinLvl);
            UIPetLevelWidgetExt.Initialize(game, gameView, petView.nextEvolveWidget, curTier + 1, nextMinLvl);
            
            float lvlLength = 1f / (nextMinLvl - curMinLvl);
            
            // In-between level widgets are rebuilt from the pool at fractional anchors. With the
            // example above, levels 5 to 8 sit at 0.2, 0.4, 0.6 and 0.8, and the two evolve
            // widgets mark the ends.
            petView.levelWidgetPool.ReleaseAll();
            for (int lvl = curMinLvl + 1; lvl < nextMinLvl; lvl++)
            {
                UIPetLevelWidget levelWidget = petView.levelWidgetPool.Get<UIPetLevelWidget>();
                UIPetLevelWidgetExt.Initialize(game, gameView, levelWidget, curTier, lvl);
                RectTransform rectTrans = levelWidget.transform as RectTransform;
                float anchorX = lvlLength * (lvl - curMinLvl);
                rectTrans.anchorMin = new Vector2(anchorX, rectTrans.anchorMin.y);
                rectTrans.anchorMax = new Vector2(anchorX, rectTrans.anchorMax.y);
            }
            
            // A clone is used so the event pet's own tier stays unchanged while both preview tiers
            // are set. The current tier is set before the first Initialize and the next tier
            // before the second.
            Pet curPet = Pet.CreateClone(game.petEventManager.eventPet);
            curPet.tier = curTier;
            petView.curPetInfo.Initialize(game, gameView, curPet);

            int nextTier = curTier + 1;
            curPet.tier = nextTier;
            petView.nextPetInfo.Initialize(game, gameView, curPet);
            petView.nextPetUnknownPanel.SetActive(false);

            // Until the pet reaches the next tier, the preview keeps its color override on, and
            // any special reward icon for that tier is shown.
            bool nextTierUnlocked = game.petEventManager.eventPet.tier >= nextTier;
            petView.nextPetInfo.GetComponent<UIColorOverride>().enableOverrideColor = !nextTierUnlocked;

            int adoptEvoTier = PetEventController.GetAdoptEvoTier();
            bool isNextPetAdopt = (nextTier == adoptEvoTier);
            petView.nextAdoptPanel.SetActive(isNextPetAdopt);

            // Only the gear head, gear transport and VFX rewards have an icon. For any other
            // reward type the panel is hidden and the renderer is unloaded.
            SpecType evolveRewardSpecType = petCtrl.GetEvolutionSpecialReward(nextTier);
            SkyAssetSprite icon = null;
            if (evolveRewardSpecType == SpecType.PetEventItemGearHead)
            {
                icon = new SkyAssetSprite(AssetLoadType.IN_FEATURES_FOLDER_NO_ATLAS, "gardengame/gear/ui/textures.hd", "Icon_GearHead");
            }
            else if (evolveRewardSpecType == SpecType.PetEventItemGearTransport)
            {
                icon = new SkyAssetSprite(AssetLoadType.IN_FEATURES_FOLDER_NO_ATLAS, "gardengame/gear/ui/textures.hd", "Icon_GearTransport");
            }
            else if (evolveRewardSpecType == SpecType.PetEventItemVfx)
            {
                icon = new SkyAssetSprite(AssetLoadType.IN_FEATURES_FOLDER_NO_ATLAS, "event/pet/incubator/textures.hd", "PetIncubator_Assets", "Icon_VFX");
            }

            if (icon != null && !nextTierUnlocked)
            {
                petView.nextEvoRewardPanel.SetActive(true);
                petView.nextEvoRewardRndr.SetAndUpdateSprite(icon, null);
            }
            else
            {
                petView.nextEvoRewardPanel.SetActive(false);
                petView.nextEvoRewardRndr.Unload();
            }
            
            // After layout, the fill is drawn at once so a new span never shows an empty bar.
            UpdateEvolveBar(game, gameView, petView);
        }

        /// <summary>
        /// Uses the same tier clamp and span as InitializeEvolveBar, so the fill lines up with the
        /// level widgets placed there.
        /// </summary>
        private static void UpdateEvolveBar(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            PetEventController petCtrl = PetEventController.GetPetEventController(PetEventDef.GetById(game.petEventManager.eventId).type);
            int curLvl = game.petEventManager.petLvl;
            int maxLvl = petCtrl.GetPetMaxLvl();
            int curTier = petCtrl.GetEvoTierByLvl(curLvl);
            
            int maxTier = petCtrl.GetEvoTierByLvl(maxLvl);
            if (curTier >= maxTier)
            {
                curTier = maxTier - 1;
            }
            
            int curMinLvl = petCtrl.GetLvlbyEvoTier(curTier);
            int nextMinLvl = petCtrl.GetLvlbyEvoTier(curTier + 1);
            
            // A level at or past the next tier's first level fills the bar. This happens at the
            // maximum tier, or while an evolve is waiting.
            if (curLvl >= nextMinLvl)
            {
                petView.evolutionBar.fillEndOverride = 1f;
                petView.evolutionBar.UpdateMaxValue(1);
                petView.evolutionBar.UpdateValue(1);
            }
            else
            {
                petView.evolutionBar.fillEndOverride = petView.evolveBarEndOverride;
                // The fill is the part of the span for finished levels plus the XP fraction of one
                // level step. Example: span 4 to 9, level 6, XP 30 of 60, gives 2×0.2 + 0.5×0.2 =
                // 0.5.
                float lvlLength = 1f / (nextMinLvl - curMinLvl);
                int lvlXp = game.petEventManager.petXp;
                int lvlXpMax = petCtrl.GetPetXpNeededToLvl(curLvl);
                float lvlBarStart = (curLvl - curMinLvl) * lvlLength;
                float lvlBarEnd = ((float)lvlXp / lvlXpMax);
                float barEnd = (lvlBarStart + lvlBarEnd * lvlLength);
                petView.evolutionBar.fillStartOverride = petView.evolveBarStartOverride;
                petView.evolutionBar.UpdateMaxValue(1);
                petView.evolutionBar.UpdateValue(barEnd);
            }
            
            // Reward-complete states are refreshed for both evolve widgets and every pooled
            // widget, so newly reached levels show as claimable.
            UIPetLevelWidgetExt.RefreshRewardCompleteState(game, gameView, petView.curEvolveWidget);
            UIPetLevelWidgetExt.RefreshRewardCompleteState(game, gameView, petView.nextEvolveWidget);
            var widgets = petView.levelWidgetPool.GetActiveObjects<UIPetLevelWidget>();
            foreach (UIPetLevelWidget widget in widgets)
            {
                UIPetLevelWidgetExt.RefreshRewardCompleteState(game, gameView, widget);
            }
        }

        /// <summary>
        /// Only sends the evolve request when the model allows it. The visible change comes later
        /// through OnModelEventPetEvolved.
        /// </summary>
        private static void CheckAndTriggerEvolve(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            if (!game.IsCanEvolvePet())
            {
                return;
            }
            
            gameView.ViewEventPetEvolveRequested?.Invoke(EventDataPool.instance.GetViewEventPetEvolveRequestedData());
        }
        
        public static void OnFeedButtonPress(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
        }
        
        /// <summary>
        /// Stops any earlier loop first, so only one feed coroutine runs. IsFeedStarted also blocks
        /// single-tap ticks while the hold lasts.
        /// </summary>
        public static void OnFeedLongPressStart(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            StopFeed(petView);
            petView.IsFeedStarted = true;
            petView.FeedCoroutine = petView.StartCoroutine(PlayFeedTicks(game, gameView, petView));
        }

        /// <summary>
        /// Feeds in a loop while the button is held. For the first 1.33 s the pause between feeds
        /// eases from 0.08 s to 0.01 s. After that the food per feed grows by 5 every 0.5 s, from 5
        /// up to 30. The two stages come one after the other because of the else-if chain, so 30 is
        /// reached about 3.8 s into the hold.
        /// </summary>
        private static IEnumerator PlayFeedTicks(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            Ease tickTimeEase = Ease.InQuad;
            float timeToEaseMax = 1.33f;
            float startTickDuration = 0.08f;    // 80ms real time tick duration at start
            float endTickDuration = 0.01f;     // 10ms real time tick duration after easing to max
            
            bool isTickEaseDone = false;
            int valDeltaCurr = 5;   // Starting feed delta
            int valDeltaStep = 5;   // How much feed delta will increase on each increament
            int valDeltaMax = 30;   // Max amount of feed count per tick,
            float valIncrementTimeGap = 0.5f;   // 500ms real time gap between increase speed intervals
            
            // Initialize timings
            float valIncrementTick = valIncrementTimeGap;
            float startTime = Time.time;
            float curTickDuration = startTickDuration;
            float remainTick = 0f;
            
            while (true)
            {
                // Ease curTickDuration to endTickDuration
                if (!isTickEaseDone)
                {
                    float percent = (Time.time - startTime) / timeToEaseMax;
                    if (percent > 1)
                    {
                        isTickEaseDone = true;
                    }
                    else
                    {
                        // With InQuad the pause shortens slowly at first and quickly near the end.
                        // Halfway through the ease the pause is about 0.08 − 0.07×0.25 ≈ 0.063 s.
                        curTickDuration = DOVirtual.EasedValue(startTickDuration, endTickDuration, percent, tickTimeEase);
                    }
                }
                else if (valIncrementTick <= 0f)
                {
                    if (valDeltaCurr < valDeltaMax)
                    {
                        valDeltaCurr = Mathf.Min(valDeltaCurr + valDeltaStep, valDeltaMax);
                    }
                    
                    // Reset increment tick
                    valIncrementTick = valIncrementTimeGap;
                }
                else
                {
                    valIncrementTick -= Time.deltaTime;
                }
                
                // Feed tick
                if (remainTick <= 0f)
                {
                    HandleSingleFeedTick(game, gameView, petView, valDeltaCurr);
                    
                    // Reset cooldown tick
                    remainTick = curTickDuration;
                }
                else
                {
                    remainTick -= Time.deltaTime;
                }
                
                yield return null;
            }
        }

        /// <summary>
        /// A single tap feeds exactly 1 food. During a long press the coroutine handles feeding
        /// instead.
        /// </summary>
        public static void OnFeedButtonPressTick(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            if (!petView.IsFeedStarted)
            {
                HandleSingleFeedTick(game, gameView, petView, 1);
            }
        }
        
        /// <summary>
        /// Runs one feed step. It stops the hold and shows a reason when feeding is blocked or food
        /// runs out, caps the amount at the food held, and then sends the feed request to the
        /// model.
        /// </summary>
        private static void HandleSingleFeedTick(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView, int feedCount)
        {
            SystemTextSubView systemTextView = MetaManager.instance.view.GetSubView<SystemTextSubView>();
            if (!IsFeedButtonActive(game, gameView, petView, out string inactiveReason, out string clickError))
            {
                OnFeedButtonRelease(game, gameView, petView);
                if (!string.IsNullOrEmpty(inactiveReason))
                {
                    systemTextView.ShowSystemText(inactiveReason);
                }
                else if (!string.IsNullOrEmpty(clickError))
                {
                    SkyDebug.LogError("[UIPetIncubatorViewExt].HandleSingleFeedTick " + clickError);
                }
            }
            else
            {
                IdleNum food = game.petEventManager.resourceManager.Get(SpecType.PetEventItemFood);
                // Food is rounded for this check but cast with (int) for the cap below, so a
                // fractional count is cut down to a whole number.
                if (IdleNumUtil.RoundToInt(food) <= 0)
                {
                    OnFeedButtonRelease(game, gameView, petView);
                    systemTextView.ShowSystemText(new StringParamLoc(ScriptLocalization.Common.NotEnough, SpecType.PetEventItemFood.GetName()));
                    return;
                }
                
                int realFeedAmt = Mathf.Min(feedCount, (int)food);
                PetEventController petCtrl = PetEventController.GetPetEventController(PetEventDef.GetById(game.petEventManager.eventId).type);
                if (realFeedAmt > 0)
                {
                    // Calculate food count used for current level to avoid over feeding while player not holding long press
                    int curLvl = game.petEventManager.petLvl;
                    int tier = petCtrl.GetEvoTierByLvl(curLvl);
                    int nextTierRequiredLvl = petCtrl.GetLvlbyEvoTier(tier + 1);
                    // On the last level before the next tier, the feed amount is capped at the XP
                    // still needed. Food count and XP are compared directly here, so a hold never
                    // feeds past the evolve point.
                    bool isLastLvlForTier = (curLvl == nextTierRequiredLvl - 1);
                    if (isLastLvlForTier)
                    {
                        int curXp = game.petEventManager.petXp;
                        int xpMax = petCtrl.GetPetXpNeededToLvl(curLvl);
                        int neededXp = Mathf.Max(0, xpMax - curXp);
                        // Example: XP 50 of 60 with a step of 30 feeds only 10 and releases the
                        // button. At XP 60 of 60 the needed XP is 0, so nothing is fed and the
                        // button is released below.
                        realFeedAmt = Mathf.Min(neededXp, realFeedAmt);
                        if (realFeedAmt >= neededXp)
                        {
                            OnFeedButtonRelease(game, gameView, petView);
                        }
                    }
                }

                if (realFeedAmt > 0)
                {
                    PlayFoodConsumption(game, gameView, petView);
                    CheckAndShowHoldTooltip(game, gameView, petView);
                    gameView.ViewEventPetFeedRequested?.Invoke(EventDataPool.instance.GetViewEventPetFeedRequestedData(new IdleNum(realFeedAmt)));
                }
                else
                {
                    OnFeedButtonRelease(game, gameView, petView);
                }
            }
        }

        private static void CheckAndShowHoldTooltip(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            // Counts feeds for the hold hint. The coroutine is created once per view and is only
            // stopped by StopAllCoroutines.
            petView.feedCounter++;
            
            // Start coroutine if not started before
            if (petView.holdFeedTooltip == null)
            {
                petView.holdFeedTooltip = petView.StartCoroutine(HandleHoldTooltip(game, gameView, petView));
            }
        }

        /// <summary>
        /// Checks every 0.2 s. If more than 5 feeds happen within about 2 s with no long press, it
        /// shows the hold-to-speed-up hint once and waits 30 s before counting again. Any long
        /// press, or a burst longer than 2 s, resets the count.
        /// </summary>
        private static IEnumerator HandleHoldTooltip(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            SystemTextSubView systemTextView = MetaManager.instance.view.GetSubView<SystemTextSubView>();
            float elapsedTime = 0;
            int requiredHolds = 5;
            
            while (petView != null && petView.IsOpen)
            {
                yield return new WaitForSeconds(0.2f);
                // Time is counted only while feeds are pending, so an idle view never builds up
                // time toward the 2 s window.
                if (petView.feedCounter <= 0)
                {
                    elapsedTime = 0;
                    continue;
                }
                
                elapsedTime += 0.2f;
                if (elapsedTime > 2f || petView.IsFeedStarted)
                { 
                    // Reset if it was > 2s or tap triggered Long Press gesture
                    petView.feedCounter = 0;
                    elapsedTime = 0;
                    continue;
                }

                if (petView.feedCounter > requiredHolds)
                {
                    // Player holds feed > requiredHolds within 2 seconds, show tip to encourage hold
                    petView.feedCounter = 0;
                    elapsedTime = 0;
                    systemTextView.ShowSystemText(new StringParamLoc(ScriptLocalization.Common.HoldToSpeedUp));

                    // Wait penalty
                    yield return new WaitForSeconds(30f);
                }
            }
        }
        
        /// <summary>
        /// Sends one food sprite from near the food source to the pet. The start point is offset
        /// randomly inside a circle of radius 0.75 and raised by 0.5. The int Range gives a
        /// rotation of 20 to 49 degrees, and the scale is between 0.9 and 1.1.
        /// </summary>
        private static void PlayFoodConsumption(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            // Calculate start pos, add a random delta
            Vector3 startPos = petView.foodFlyUpSrc.transform.position;
            Vector2 delta = UnityEngine.Random.insideUnitCircle * 0.75f + new Vector2(0, 0.5f);
            startPos.x += delta.x;
            startPos.y += delta.y;
            
            ItemStackFlyUp flyUpObj = petView.foodFlyUpPool.Get<ItemStackFlyUp>();
            flyUpObj.curve[0].position = startPos;
            flyUpObj.curve[0].rotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(20, 50));
            float randScale = UnityEngine.Random.Range(0.9f, 1.1f);
            flyUpObj.curve[0].transform.localScale = new Vector3(randScale, randScale, randScale);
            flyUpObj.curve[1].position = petView.foodFlyUpTarget.position;
            flyUpObj.curveFollow.UpdateTransform();
            
            // The pooled object may keep an onDone handler from its last use, so it is cleared
            // before the new one is added. Otherwise the bounce, effect and sound would play more
            // than once.
            flyUpObj.onDone = null;
            flyUpObj.onDone += () =>
            {
                petView.petBounceAnimator?.SetTrigger(BounceTriggerHash);
                petView.foodFeedVfx.Play(true);
                AudioUtil.PlaySound("SFX_PetIncubator_Feed");
            };
        }

        public static void OnFeedLongPressEnd(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            StopFeed(petView);
        }
        
        /// <summary>
        /// Also stops long press detection on the button. When feeding ends by itself, such as no
        /// food or the XP cap being reached, the held gesture ends instead of starting again.
        /// </summary>
        public static void OnFeedButtonRelease(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            petView.feedButton.StopDetectLongPress();
            StopFeed(petView);
        }
        
        /// <param name="inactiveReason">The interactiveness of the button, no content will be defaulted to clickable</param>
        /// <param name="clickError">Internal reason the button is not clickable, only logged</param>
        private static bool IsFeedButtonActive(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView, out string inactiveReason, out string clickError)
        {
            // The checks run in order. Only the first two run without checking isActive, so at
            // maximum level the player-facing reason and an adopt error can both be set, and
            // HandleSingleFeedTick shows the reason first.
            bool isActive = true;
            inactiveReason = null;
            clickError = null;
            
            PetEventController petCtrl = PetEventController.GetPetEventController(PetEventDef.GetById(game.petEventManager.eventId).type);
            int curLvl = game.petEventManager.petLvl;
            int maxLvl = petCtrl.GetPetMaxLvl();
            if (curLvl >= maxLvl)
            {
                isActive = false;
                inactiveReason = ScriptLocalization.Pet_Event.FullyGrown;
            }
            
            if (string.IsNullOrEmpty(game.CheckCanAdoptPet()))
            {
                isActive = false;
                clickError = $"$[{nameof(UIPetIncubatorViewExt)}].{nameof(IsFeedButtonActive)} Should only have adopt button";
            }

            if (isActive && game.petEventManager.petEvoChoices != null 
                && game.petEventManager.petEvoChoices.Length > 0)
            {   // After level reward gained but need player to pick choice
                isActive = false;
                clickError = $"$[{nameof(UIPetIncubatorViewExt)}].{nameof(IsFeedButtonActive)} Pick Evolve options";
            }
            
            if (isActive && game.IsCanEvolvePet())
            {
                isActive = false;
                clickError = $"$[{nameof(UIPetIncubatorViewExt)}].{nameof(IsFeedButtonActive)} Should automatically evolve";
            }

            return isActive;
        }

        /// <summary>
        /// Clears the flag even when no coroutine is running. That makes this the common reset for
        /// initialize, release and long press end.
        /// </summary>
        private static void StopFeed(UIPetIncubatorView petView)
        {
            petView.IsFeedStarted = false;
            if (petView.FeedCoroutine != null)
            {
                petView.StopCoroutine(petView.FeedCoroutine);
                petView.FeedCoroutine = null;
            }
        }

        /// <summary>
        /// The props shown around the pet follow the pet's current tier.
        /// </summary>
        private static void InitializeProps(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            int tier = game.petEventManager.eventPet.tier;
            PetPropViewExt.Initialize(petView.propView, tier);
        }

        public static void OnModelEventPetChoiceChanged(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView, ModelEventPetChoiceChangedData eventData)
        {
            SkyDebug.LogWarning($"[UIPetIncubatorViewExt].OnModelEventPetChoiceChanged [<color=red>{eventData.choiceType}</color>]");
            // Choices that change the pet's look rebuild the pet display. A floor choice changes
            // nothing here, and any other spec is logged as unsupported. Buttons are refreshed in
            // every case, since a choice can unblock feeding.
            switch (eventData.choiceType)
            {
                case SpecType.PetChoiceShape:
                case SpecType.PetChoiceSpecialItem:
                case SpecType.PetChoiceTransport:
                case SpecType.PetChoiceVfx:
                    InitializePet(game, gameView, petView);
                    break;
                case SpecType.PetChoiceFloor:
                    // No changes to view
                    break;
                default:
                    Debug.LogError("[UIPetIncubatorViewExt].OnModelEventPetChoiceChanged Unsupported Spec: "+ eventData.choiceType);
                    break;
            }
            UpdateFeedAndAdoptButtons(game, gameView, petView);
        }
        
        /// <summary>
        /// Called again on every store update, so the HUD offer pool is released and refilled each
        /// time rather than updated in place.
        /// </summary>
        private static void InitializeOffers(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView)
        {
            // Initialize Bear
            UIPetGrandmaViewExt.Initialize(game, gameView, petView.grandmaView);
            
            // Hud offer refreshed when SkyStore updated
            petView.hudOffersPool.ReleaseAll();

            // Stackable offer set
            SkySpecialOfferSetBase[] stackableOfferSets = game.storeManager?.skyStoreData?.petOfferSets;
            if (stackableOfferSets != null)
            {
                foreach (SkySpecialOfferSetBase offerSet in stackableOfferSets)
                {
                    // A stackable set is skipped unless it is a SkySpecialOfferSet that has not
                    // expired and still has an offer to buy. Offers whose generator has no icon
                    // prefab get no HUD button.
                    if (offerSet is not SkySpecialOfferSet specialOfferSet 
                        || specialOfferSet.IsExpired() 
                        || !specialOfferSet.IsHasPurchasableOffer())
                    {
                        continue;
                    }

                    foreach (SkySpecialOffer offer in offerSet.offers)
                    {
                        SkyAssetPrefab hudIcon = SkyOfferGenerator.GetGeneratorByOfferId(offer.id).GetIconPrefab();
                        if (hudIcon == null)
                        {
                            continue;
                        }
                        
                        petView.hudOffersPool.Get<StoreOfferHudButton>().Initialize(game, gameView, specialOfferSet, offer.id);
                    }
                }
            }

            // Special daily sets
            SkySpecialOfferSetBase[] dailyOfferSets = game.storeManager.skyStoreData.petDailySets;
            if (dailyOfferSets != null)
            {
                // Daily offers fill the fixed offer cells in order across all sets. When the cells
                // run out, an error is logged and the rest of that set is skipped. A later set
                // logs again for its first offer.
                int cellIdx = 0;
                foreach (SkySpecialOfferSetBase offerSet in dailyOfferSets)
                {
                    foreach (SkySpecialOffer offer in offerSet.offers)
                    {
                        if (cellIdx < petView.offerCells.Length)
                        {
                            StoreItemCell cell = petView.offerCells[cellIdx];
                            cell.Initialize(game, gameView, offer);
                            // Handlers are cleared before one is added because cells are reused on
                            // each refresh. Without this, one tap would send several purchase
                            // requests.
                            cell.onPurchaseRequested = null;
                            cell.onPurchaseRequested += (offerId) =>
                            {
                                ViewStoreUtil.RequestOfferPurchaseWithConfirmation(game, gameView, offerId);
                            };
                        }
                        else
                        {
                            SkyDebug.LogError("[UIPetIncubatorViewExt].InitializeOffers Not enough offer cells");
                            break;
                        }
                        cellIdx++;
                    }
                }
            }
        }
        
        public static void OnModelEventPetEventBearDropCurrency(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView, ModelEventPetEventBearDropCurrencyData eventData)
        {
            UIPetGrandmaViewExt.OnModelEventPetEventBearDropCurrency(game, gameView, petView.grandmaView, eventData);
        }
        
        public static void OnModelEventSkyStoreUpdated(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView, ModelEventSkyStoreUpdatedData eventData)
        {
            InitializeOffers(game, gameView, petView);
        }

        public static void OnModelEventSkyStorePurchased(GardenGame game, GardenGameView gameView, UIPetIncubatorView petView, ModelEventSkyStorePurchasedData eventData)
        {
            // A purchase of the Pet_BearSkin_Offer id is also passed to the grandma sub-view.
            if (eventData.offerId == "Pet_BearSkin_Offer")
            {
                UIPetGrandmaViewExt.OnModelEventSkyStorePurchased(game, gameView, petView.grandmaView, eventData);
            }
            
            // Refresh daily offers
            foreach (StoreItemCell cell in petView.offerCells)
            {
                if (cell.Offer.id == eventData.offerId)
                {
                    cell.Refresh();
                    return;
                }
            }
            
            // Hud offers update everytime SkyStore update
        }
        #endregion
    }
}
