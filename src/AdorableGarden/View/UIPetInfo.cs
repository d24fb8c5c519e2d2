using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The pet part of a unit info: which pet it shows. Initialize hands the pet to the UIPetInfoIcon
    /// and UIPetInfoTier below it, which read it back through Pet.
    /// </summary>
    public partial class UIPetInfo : MonoBehaviour
    {
        public Pet Pet { get; private set; }

        public void Initialize(BaseGame game, BaseGameView gameView, Pet pet)
        {
            Pet = pet;
            foreach (var icon in GetComponentsInChildren<UIPetInfoIcon>(true))
                icon.OnInitialize(game, gameView);
            foreach (var tier in GetComponentsInChildren<UIPetInfoTier>(true))
                tier.OnInitialize(game, gameView);
        }

        public void Unload()
        {
            foreach (var icon in GetComponentsInChildren<UIPetInfoIcon>(true))
                icon.OnUnload();
            foreach (var tier in GetComponentsInChildren<UIPetInfoTier>(true))
                tier.OnUnload();
            Pet = null;
        }

        public T Find<T>() where T : Component => GetComponentInChildren<T>(true);
    }
}
