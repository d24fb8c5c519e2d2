using System.Collections;
using System.Collections.Generic;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Celebrates newly unlocked houses and points the player to the first of them
    /// in the room select.
    /// </summary>
    public class GuideAIHouseUnlockedSubController : GuideAISubController
    {
        public override string GetGuideId()
        {
            return "HouseUnlocked";
        }

        public override bool IsTrigger(GardenLogicContext gardenContext, YardLogicContext yardContext,
            HouseLogicContext houseContext)
        {
            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            // Requires an empty overlay stack and a displayed house view.
            if (overlaySubView.GetOpenedOverlayCount() != 0)
            {
                return false;
            }

            if (!houseContext.View.IsViewDisplayed)
            {
                return false;
            }

            return houseContext.Game.houseManager.GetHousesByCategory(HouseCategory.Ours).Exists(h =>
                h != null && HouseGameExt.IsHouseUnlockedButUnseen(houseContext.Game, h.houseType));
        }

        public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext,
            HouseLogicContext houseContext)
        {
            // Dwell for ~0.5s before opening the celebration overlay.
            yield return new WaitForSeconds(0.5f);

            // Don't fire on top of any open overlay: wait for the overlay stack
            // to drain first.
            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            yield return overlaySubView.WaitForAllOverlayClosed();

            // Make sure the Ours category is displayed after overlays settle.
            if (houseContext.View.GetHouseType().category != HouseCategory.Ours)
            {
                // Switches to Ours index 0 so that the room select used below belongs to the Ours
                // category.
                houseContext.View.SetDisplayHouseType(HouseType.Ours(0), true);
            }
            var houseManager = houseContext.Game.houseManager;

            // Find the first unlocked-but-unseen house so the roomselect highlight
            // lands on the right entry.
            int firstHouseIndex = -1;
            var houses = houseManager.GetHousesByCategory(HouseCategory.Ours);
            var newHouses = new List<HouseType>();
            foreach (var house in houses)
            {
                // Collects every unlocked but unseen Ours house in list order. The first one's
                // index drives the highlight.
                if (house == null || !HouseGameExt.IsHouseUnlockedButUnseen(houseContext.Game, house.houseType))
                {
                    continue;
                }
                newHouses.Add(house.houseType);
                if (firstHouseIndex < 0)
                {
                    firstHouseIndex = house.houseType.index;
                }
            }

            // No newly-unlocked houses to celebrate.
            if (firstHouseIndex < 0)
            {
                // The check is repeated after the waits. An empty result ends the guide with no
                // ceremony.
                yield break;
            }

            // ---- Overlay: headline + take me there -------------------------------
            var ceremonySk = new SkyAssetPrefab(AssetLoadType.RuntimeResources,
                "housegame/ui/prefabs", "UIHouseUnlockedCeremony");
            var ceremony = overlaySubView.Create<UIHouseUnlockedCeremony>(ceremonySk);
            ceremony.Initialize(houseContext.Game, houseContext.View, newHouses);
            overlaySubView.Open(ceremony);

            // Pauses until the user dismisses (any path).
            while (ceremony?.IsOpen ?? false)
            {
                yield return null;
            }

            // Mark the new houses as seen now that the player has been shown them.
            foreach (var houseType in newHouses)
            {
                // Houses are marked seen only after the ceremony closes. If the guide ends
                // earlier, they stay unseen and the guide triggers again.
                HouseGameExt.SetHouseSeen(houseContext.Game, houseType);
            }

            // Open the room select and point the unlocked anchor at the first new house.
            var houseSubView = houseContext.View.GetSubView<HouseSubView>();
            var uiView = houseSubView.GetUIHouseView(HouseCategory.Ours) as UIHouseOursView;
            // Opens the room select. The target button's position is read only after the 0.5 s
            // wait below.
            UIHouseRoomSelectViewExt.OnDropdownButtonClick(houseContext.Game, houseContext.View, uiView.roomSelectView); // show
            yield return new WaitForSeconds(0.5f);
            
            var targetButton = UIHouseRoomSelectViewExt.GetRoomSelectButton(uiView.roomSelectView, firstHouseIndex);
            // Without a button for that index, the anchor keeps its previous position.
            if (targetButton != null)
                uiView.roomSelectView.anchorUnlockedPanel.transform.position = targetButton.transform.position;
            
            uiView.roomSelectView.anchorUnlockedPanel.AddChild();
            
            while (uiView.roomSelectView.RoomSelectWidget?.IsDisplayed == true) // takes a while / waits for user to tap x
                yield return null;
            
            // The anchor is unloaded only after the room select widget is no longer displayed.
            uiView.roomSelectView.anchorUnlockedPanel.Unload();
        }

        public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext,
            HouseLogicContext houseContext)
        {
        }
    }
}
