using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A blank prefab has no parts: the decors' icons make theirs here (timer bars and timers, item lists, counts, story progress).
    /// </summary>
    public partial class SanctuaryPotGrowingView
    {
        void Awake() => BlankPrefabParts.Add(this);
    }

    public partial class SanctuaryMakerCraftingView
    {
        void Awake() => BlankPrefabParts.Add(this);
    }

    public partial class SanctuaryMakerCanClaimView
    {
        void Awake() => BlankPrefabParts.Add(this);
    }

    public partial class SanctuaryBarnItemReceiver
    {
        void Awake() => BlankPrefabParts.Add(this);
    }

    /// <summary>
    /// The hatchery's egg cost icon: the background of its requirements, where the first egg tutorial points.
    /// </summary>
    public class SanctuaryHatcheryEggCostIconParts : MonoBehaviour
    {
        void Awake()
        {
            Transform reqs = new GameObject("Reqs").transform;
            reqs.SetParent(transform, false);
            new GameObject("BGContainer").transform.SetParent(reqs, false);
        }
    }

    public partial class StartNextStoryButton
    {
        /// <summary>
        /// Its parts, and the portrait's anchor at the path the completed panel holds it.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            Transform parent = completedPanel.transform;
            foreach (string name in "PortraitPanel/Container/Mask/AnchorIcon".Split('/'))
            {
                GameObject child = new GameObject(name);
                child.transform.SetParent(parent, false);
                parent = child.transform;
            }
            parent.gameObject.AddComponent<UIAnchor>();
        }
    }
}
