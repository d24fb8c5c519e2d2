using Miraren.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    public partial class CafeObjectView
    {
        /// <summary>
        /// The area of the object where no special drop may land; null lets drops land over it.
        /// </summary>
        public SpecialDropCollider specialDropColl;

        UIButton selectButton;

        /// <summary>
        /// The button a tap on the object presses (what a tutorial points its hand at); made on first use.
        /// </summary>
        public UIButton GetSelectButton()
        {
            if (selectButton == null)
            {
                if (GetComponent<Button>() == null)
                {
                    gameObject.AddComponent<Button>();
                }
                selectButton = gameObject.AddComponent<UIButton>();
            }
            return selectButton;
        }
    }
}
