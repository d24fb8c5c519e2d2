using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using UnityEngine;
using UnityEngine.UI;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.Core
{
    public partial class GardenGameManager
    {
        /// <summary>
        /// The garden's resource counters as its prefab would hold them: the HUD's coin, honey and gem
        /// counters in the list view (on a canvas seen by the HUD's camera, where rewards fly to them)
        /// and the prefab and parent of the hidden views that a pet event's crate charges or a
        /// festival's currency add; and the HUD's pet button (its badges, timer icon and tooltip
        /// point), whose tap opens the incubator and whose state follows the model events.
        /// </summary>
        void AddGardenResources(HeadsUpDisplaySubView hud)
        {
            AddResources(context.Game, context.View, SpecType.Coin, SpecType.Honey, SpecType.Gem).gameObject.AddComponent<Canvas>().worldCamera = hud.GetComponent<Canvas>().worldCamera;
            PetHudButton petButton = AddPart<PetHudButton>(hud.transform, "PetHudButton");
            petButton.TooltipPosition = (RectTransform)new GameObject("TooltipPosition", typeof(RectTransform)).transform;
            petButton.TooltipPosition.SetParent(petButton.transform, false);
            petButton.anchorAlert = AddPart<UIAnchor>(petButton.transform, "AnchorAlert");
            petButton.anchorLock = AddPart<UIAnchor>(petButton.transform, "AnchorLock");
            petButton.anchorNew = AddPart<UIAnchor>(petButton.transform, "AnchorNew");
            petButton.iconTimer = GardenView.Part<Transform>(petButton.transform, "IconTimer").gameObject;
            petButton.button = AddPart<Button>(petButton.transform, "Button");
            petButton.button.onClick.AddListener(petButton.OnButtonClick);
            hud.AddButton(petButton);
            petButton.OnInitialize(context.Game, context.View);
            context.Game.ModelEventPetEventIdChanged += petButton.OnModelEventPetEventIdChanged;
            context.Game.ModelEventPlayerStatUpdated += petButton.OnModelEventPlayerStatUpdated;
            context.Game.ModelEventResourceUpdated += petButton.OnModelEventResourceUpdated;
        }

        /// <summary>
        /// A game view's resource counters, initialized: the list view's anchor, its list holding a counter for each
        /// given spec type (its count text, multiplier and fly-up receiver, blank parts; the receivers enabled
        /// once they know their spec type), and the prefab and parent of the hidden views.
        /// </summary>
        ResourcesSubView AddResources(BaseGame game, BaseGameView view, params SpecType[] counters)
        {
            ResourcesSubView resources = AddPart<ResourcesSubView>(view.transform, "ResourcesSubView");
            resources.anchorResourceViews = AddPart<UIAnchor>(resources.transform, "AnchorResourceViews");
            ResourceViewList list = AddPart<ResourceViewList>(resources.anchorResourceViews.transform, "ResourceViewList");
            list.gameObject.SetActive(false);
            foreach (SpecType specType in counters)
            {
                ResourceView counter = BlankPrefabParts.Add(AddPart<ResourceView>(list.transform, specType + "Counter"));
                counter.specType = counter.lootFlyUpReceiver.specType = specType;
                counter.lootFlyUpReceiver.location = counter.transform;
                BlankPrefabParts.Add(counter.multView);
                BlankPrefabParts.Add(AddPart<UIResourceInfoCount>(counter.resourceInfo.transform, "Count"));
                list.resourceViews.Add(counter);
            }
            resources.hiddenResourcePrefab = new SkyAssetPrefab(AssetLoadType.AssetBundle, "ui/resources", "ResourceViewHidden");
            resources.hiddenResourceParent = resources.transform;
            resources.Initialize(game, view);
            list.gameObject.SetActive(true);
            return resources;
        }
    }
}
