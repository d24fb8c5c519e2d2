/*
 * Builds the garden HUD's buttons in code. HudButton makes each button a named child of the HUD,
 * registers its parts with BlankPrefabParts and adds it to the HUD. CreateHudButtons then wires
 * each button's tap, initializes it with the garden's model and view, and subscribes it to model
 * events. All buttons share the game and view read from the manager's context, so that context
 * must exist first. The to-house, pet and festival buttons are fetched from the HUD rather than
 * made here, and the last step queues the timed refreshes on the HUD's four-a-second list.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.Core
{
    public partial class GardenGameManager
    {
        /// <summary>
        /// The garden HUD's other buttons as its prefab would hold them (where the guides find them):
        /// quest, auto upgrade, watch-ad boost (with its ad info's icon, button and ticket panel), heart level, perks, gear, neighbours, loot boxes, prestige, race,
        /// battle pass, the decor-shop guest's shortcut (shown while the guest waits), the festival guest's (shown while
        /// the guest is on a floor, as the floors' units enter and leave), the decor series' (shown while
        /// a step of the series is on sale) and the live event's button
        /// (rebuilt with each tick), each with its parts, its tap and its model events; the to-house button set up
        /// over the garden; the camera control the auto upgrade scrolls back. The HUD refreshes the
        /// buttons with a timer (pet, festival, ...) four times a second.
        /// </summary>
        void CreateHudButtons(HeadsUpDisplaySubView hud)
        {
            // Both come from the manager's context, which Awake sets, so this must run after
            // Awake.
            GardenGame game = context.Game;
            GardenGameView view = context.View;
            CameraSubView cameraSubView = view.GetSubView<CameraSubView>();
            // The camera control is added under the camera sub view, given that view's camera, and
            // then stored back on the sub view, so the sub view can reach it.
            GardenCameraControl cameraCtrl = AddPart<GardenCameraControl>(cameraSubView.transform, "GardenCameraControl");
            cameraCtrl.targetCamera = cameraSubView.targetCamera;
            cameraSubView.cameraCtrl = cameraCtrl;
            QuestHudButton quest = HudButton<QuestHudButton>(hud);
            // This SkyAssetPrefab instance is later shared with the prestige button, so the quest
            // button must be set up first.
            quest.prestigeViewPrefab = new SkyAssetPrefab(AssetLoadType.Resource, "gardengame/ui/prestige/prefabs", "GardenPrestigeView");
            quest.button.onClick.AddListener(quest.OnButtonClick);
            quest.OnInitialize(game, view);
            // OnPostInitialize runs only after OnInitialize has been given the game and view.
            quest.OnPostInitialize();
            AutoUpgradeHudButton autoUpgrade = HudButton<AutoUpgradeHudButton>(hud);
            // The auto upgrade button uses press, press-tick and release handlers instead of a
            // click listener.
            autoUpgrade.upgradeButton.onPress += autoUpgrade.OnButtonPress;
            autoUpgrade.upgradeButton.onPressTick += autoUpgrade.OnButtonPressTick;
            autoUpgrade.upgradeButton.onRelease += autoUpgrade.OnButtonRelease;
            autoUpgrade.OnInitialize(game, view);
            AdBoostHudButton adBoost = HudButton<AdBoostHudButton>(hud);
            adBoost.button.onClick.AddListener(adBoost.OnButtonClick);
            adBoost.button.gameObject.AddComponent<SkyAssetSpriteRenderer>();
            // BlankPrefabParts.Add is also applied to the ads info part, whereas HudButton applied
            // it only to the button itself.
            BlankPrefabParts.Add(adBoost.adsInfo);
            adBoost.OnInitialize(game, view);
            game.ModelEventHeartLvlUp += adBoost.OnModelEventHeartLvlUp;
            // Unlike in HudButton, the hidden ViewPrefab child is added before
            // BlankPrefabParts.Add runs on the button and before the button joins the HUD.
            HeartLvlHudButton heartLvl = AddPart<HeartLvlHudButton>(hud.transform, nameof(HeartLvlHudButton));
            heartLvl.viewPrefab = AddPart<HeartLvlView>(heartLvl.transform, "ViewPrefab");
            heartLvl.viewPrefab.gameObject.SetActive(false);
            hud.AddButton(BlankPrefabParts.Add(heartLvl));
            heartLvl.gameObject.AddComponent<Button>().onClick.AddListener(heartLvl.OnButtonClick);
            heartLvl.OnInitialize(game, view);
            // Three parts subscribe to ModelEventHeartLvlUp: the ad boost, the heart level button
            // and its resource view. A multicast delegate calls them in that order.
            game.ModelEventHeartLvlUp += heartLvl.OnModelEventHeartLvlUp;
            ResourceHeartLvlView heartLvlResource = HudButton<ResourceHeartLvlView>(hud);
            heartLvlResource.gameObject.AddComponent<Button>().onClick.AddListener(heartLvlResource.OnButtonClick);
            heartLvlResource.OnInitialize(game, view);
            game.ModelEventHeartLvlUp += heartLvlResource.OnModelEventHeartLvlUp;
            GardenPerksHudButton perks = HudButton<GardenPerksHudButton>(hud);
            perks.button.onClick.AddListener(perks.OnButtonClick);
            perks.OnInitialize(game, view);
            game.ModelEventFloorPerkLvlUp += perks.OnModelEventFloorPerkLvlUp;
            GearHudButton gear = HudButton<GearHudButton>(hud);
            gear.button.onClick.AddListener(gear.OnButtonClick);
            gear.OnInitialize(game, view);
            NeighborHudButton neighbor = HudButton<NeighborHudButton>(hud);
            neighbor.button.onClick.AddListener(neighbor.OnButtonClick);
            // The two timer texts and the ads panel start hidden; the neighbour's four-a-second
            // update is queued on the HUD at the end.
            foreach (GameObject hidden in new[] { neighbor.activeTimerText.gameObject, neighbor.inactiveTimerText.gameObject, neighbor.adsPanel })
                hidden.SetActive(false);
            neighbor.OnInitialize(game, view);
            LootBoxHudButton lootBox = HudButton<LootBoxHudButton>(hud);
            // Unlike the quest's Resource prefab, this one is loaded from an AssetBundle.
            lootBox.viewPrefab = new SkyAssetPrefab(AssetLoadType.AssetBundle, "ui/prefabs", "LootBoxSelectView");
            lootBox.button.onClick.AddListener(lootBox.OnButtonClick);
            lootBox.OnInitialize(game, view);
            game.ModelEventResourceUpdated += lootBox.OnModelEventResourceUpdated;
            GardenPrestigeHudButton prestige = HudButton<GardenPrestigeHudButton>(hud);
            // This is the same object as the quest's prestigeViewPrefab, not a copy.
            prestige.viewPrefab = quest.prestigeViewPrefab;
            prestige.button.onClick.AddListener(prestige.OnButtonClick);
            prestige.OnInitialize(game, view);
            RaceHudButton race = HudButton<RaceHudButton>(hud);
            race.button.onClick.AddListener(race.OnButtonClick);
            race.OnInitialize(game, view);
            // The race button listens to two model events: aux race updates and race journal
            // updates.
            game.ModelEventAuxRaceUpdated += race.OnModelEventAuxRaceUpdated;
            game.ModelEventRaceJournalUpdated += race.OnModelEventRaceJournalUpdated;
            BattlePassHudButton battlePass = HudButton<BattlePassHudButton>(hud);
            battlePass.gameObject.AddComponent<ObjectData>();
            battlePass.gameObject.AddComponent<Button>().onClick.AddListener(battlePass.OnButtonClick);
            battlePass.OnInitialize(game, view);
            // The anchor's inner hudButton gets its Button and its Initialize before the anchor
            // itself is initialized.
            DecorShopGuestHudButtonAnchor decorShopGuest = HudButton<DecorShopGuestHudButtonAnchor>(hud);
            decorShopGuest.hudButton.gameObject.AddComponent<Button>().onClick.AddListener(decorShopGuest.hudButton.OnButtonClick);
            decorShopGuest.hudButton.Initialize(game, view);
            decorShopGuest.Initialize(game, view);
            // The decor-shop guest uses the dedicated entered and exited events, while the
            // festival guest below listens to the general ModelEventUnit.
            game.ModelEventUnitEntered += decorShopGuest.OnModelEventUnitEntered;
            game.ModelEventUnitExited += decorShopGuest.OnModelEventUnitExited;
            FestivalUnitHudButton festivalGuest = HudButton<FestivalUnitHudButton>(hud);
            festivalGuest.gameObject.AddComponent<Button>().onClick.AddListener(festivalGuest.OnButtonClick);
            festivalGuest.OnInitialize(game, view);
            game.ModelEventUnit += eventData =>
            {
                // Pattern matching routes entered and exited data; event data of any other type
                // fails both tests and is ignored.
                if (eventData is EventsData.ModelEventUnitEnteredData entered)
                    festivalGuest.OnModelEventUnitEntered(entered);
                else if (eventData is EventsData.ModelEventUnitExitedData exited)
                    festivalGuest.OnModelEventUnitExited(exited);
            };
            DecorSeriesHudButtonAnchor decorSeries = HudButton<DecorSeriesHudButtonAnchor>(hud);
            BlankPrefabParts.Add(decorSeries.hudButton).gameObject.AddComponent<Button>().onClick.AddListener(decorSeries.hudButton.OnButtonClick);
            decorSeries.hudButton.OnInitialize(game, view);
            decorSeries.OnInitialize(game, view);
            // Each decor series event has two handlers, the anchor's and then its inner button's,
            // and the delegate calls them in that order.
            game.ModelEventDecorSeriesChanged += decorSeries.OnModelEventDecorSeriesChanged;
            game.ModelEventDecorSeriesChanged += decorSeries.hudButton.OnModelEventDecorSeriesChanged;
            game.ModelEventDecorSeriesPurchased += decorSeries.OnModelEventDecorSeriesPurchased;
            game.ModelEventDecorSeriesPurchased += decorSeries.hudButton.OnModelEventDecorSeriesPurchased;
            LteHudButtons lteButtons = HudButton<LteHudButtons>(hud);
            lteButtons.OnInitialize(game, view);
            // The to-house button is not created here: Awake adds it under the HUD object, and
            // GetButton fetches it.
            ToHouseHudButton toHouse = BlankPrefabParts.Add(hud.GetButton<ToHouseHudButton>());
            toHouse.button.onClick.AddListener(toHouse.OnButtonClick);
            toHouse.Initialize(game, view);
            // The list is built now, so the pet and festival buttons fetched with GetButton must
            // already be on the HUD. The decor-shop guest refreshes through
            // CheckAndUpdateButtonDisplay, and the final lambda reruns lteButtons.OnInitialize on
            // every tick.
            hud.fourFPSUpdates.AddRange(new System.Action[] { adBoost.OnUpdateFourFPS, neighbor.OnUpdateFourFPS, race.OnUpdateFourFPS, battlePass.OnUpdateFourFPS, hud.GetButton<PetHudButton>().OnUpdateFourFPS, hud.GetButton<FestivalHudButtons>().OnUpdateFourFPS, decorShopGuest.CheckAndUpdateButtonDisplay, festivalGuest.OnUpdateFourFPS, decorSeries.hudButton.OnUpdateFourFPS, () => lteButtons.OnInitialize(game, view) });
        }

        /// <summary>
        /// A HUD button of a blank prefab, with its parts, on the HUD.
        /// </summary>
        static T HudButton<T>(HeadsUpDisplaySubView hud) where T : Component
        {
            // The child object is named after the type, so HudButton<GearHudButton> makes a child
            // called GearHudButton under the HUD.
            T button = BlankPrefabParts.Add(AddPart<T>(hud.transform, typeof(T).Name));
            hud.AddButton(button);
            return button;
        }
    }
}
