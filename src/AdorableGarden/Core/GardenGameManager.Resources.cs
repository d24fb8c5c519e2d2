using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.Core
{
    public partial class GardenGameManager
    {
        /// <summary>
        /// The garden's resource counters as its prefab would hold them: the anchor of the list view
        /// and the prefab and parent of the hidden views that a pet event's crate charges or a
        /// festival's currency add; and the HUD's pet button (its badges, timer icon and tooltip
        /// point), whose tap opens the incubator and whose state follows the model events.
        /// </summary>
        void AddGardenResources(HeadsUpDisplaySubView hud)
        {
            AddResources(context.Game, context.View);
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
        /// A game view's resource counters, initialized: the list view's anchor and the prefab and parent of the
        /// hidden views.
        /// </summary>
        ResourcesSubView AddResources(BaseGame game, BaseGameView view)
        {
            ResourcesSubView resources = AddPart<ResourcesSubView>(view.transform, "ResourcesSubView");
            resources.anchorResourceViews = AddPart<UIAnchor>(resources.transform, "AnchorResourceViews");
            resources.hiddenResourcePrefab = new SkyAssetPrefab(AssetLoadType.AssetBundle, "ui/resources", "ResourceViewHidden");
            resources.hiddenResourceParent = resources.transform;
            resources.Initialize(game, view);
            return resources;
        }
    }
}
