using System;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One look offered in the avatar creator; picking it reports its def id.
    /// </summary>
    public abstract partial class UIAvatarOption : MonoBehaviour
    {
        public UIButton button;
        public GameObject selectedPanel;
        public AvatarDef Def { get; private set; }
        public Action<string> onSelected;

        public void Initialize(BaseGame game, BaseGameView gameView, AvatarDef def)
        {
            Def = def;
            OnInitialize(def);
        }

        /// <summary>
        /// Shows the look.
        /// </summary>
        protected abstract void OnInitialize(AvatarDef def);

        public void SetSelected(bool isSelected)
        {
            selectedPanel?.SetActive(isSelected);
        }

        public void OnButtonClick()
        {
            onSelected?.Invoke(Def?.defId);
        }
    }
}
