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

    public partial class StartNextStoryButton
    {
        void Awake() => BlankPrefabParts.Add(this);
    }
}
