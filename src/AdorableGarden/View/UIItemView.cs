using System.Collections;
using System.Linq;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The UI over a dropped item (ItemViewExt): the item it shows until unloaded, and the
    /// animation (its AnimSimple parts) it plays when the item lands.
    /// </summary>
    public class UIItemView : MonoBehaviour
    {
        public Item Item { get; private set; }
        public ItemView ItemView { get; private set; }

        public void Initialize(BaseGame game, BaseGameView gameView, Item item, ItemView itemView)
        {
            Item = item;
            ItemView = itemView;
        }

        public void PlayAnim()
        {
            foreach (AnimSimple anim in GetComponentsInChildren<AnimSimple>(true))
            {
                anim.Play();
            }
        }

        public IEnumerator WaitForAnimationDone()
        {
            while (GetComponentsInChildren<AnimSimple>(true).Any(anim => anim.IsPlaying))
            {
                yield return null;
            }
        }

        public void Unload()
        {
            Item = null;
            ItemView = null;
        }
    }
}
