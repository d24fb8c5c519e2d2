using System.Linq;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public partial class DecorView
    {
        /// <summary>
        /// The decor's animator (using, crafting ...), if its prefab has one.
        /// </summary>
        public Animator anim;

        bool isCanClick;

        public T GetDecorViewComp<T>() where T : DecorViewComp
        {
            return comps.OfType<T>().FirstOrDefault();
        }

        public void SetIsCanClick(bool canClick)
        {
            isCanClick = canClick;
        }

        public bool GetIsCanClick()
        {
            return isCanClick;
        }
    }
}
