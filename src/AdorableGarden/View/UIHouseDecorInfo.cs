using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One house decor in a cell or popup: passes the decor on to its parts (the icon and the tag
    /// list under it) and remembers it until unloaded.
    /// </summary>
    public class UIHouseDecorInfo : MonoBehaviour
    {
        public string DecorTemplateId { get; private set; }

        public void Initialize(BaseGame game, BaseGameView gameView, string decorTemplateId)
        {
            DecorTemplateId = decorTemplateId;
            foreach (var icon in GetComponentsInChildren<UIHouseDecorInfoIcon>(true))
            {
                icon.OnInitialize(game, gameView, decorTemplateId);
            }
            foreach (var tag in GetComponentsInChildren<UIHouseDecorInfoTag>(true))
            {
                tag.DecorTemplateId = decorTemplateId;
                tag.OnInitialize(game, gameView);
            }
        }

        public void Unload()
        {
            DecorTemplateId = null;
        }
    }
}
