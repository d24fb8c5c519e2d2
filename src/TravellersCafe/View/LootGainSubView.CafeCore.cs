using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public partial class LootGainSubView
    {
        public partial struct FlyupOptions
        {
            /// <summary>
            /// Icons fly from worldStartPos: as a currency fly-up (several icons) or as one icon showing
            /// flyupValueString (e.g. "+5").
            /// </summary>
            public FlyupOptions(Vector2? worldStartPos, bool useCurrencyFlyUp, string flyupValueString)
            {
                startWorldPos = worldStartPos;
                endWorldPos = null;
                receiver = null;
                playAudio = false;
                useOneIconOnly = !useCurrencyFlyUp;
                hideText = false;
                overrideText = flyupValueString;
            }
        }
    }
}
