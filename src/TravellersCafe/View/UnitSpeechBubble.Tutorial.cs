using System.Collections;
using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.View
{
    public partial class UnitSpeechBubble
    {
        public string SpeakerTemplateId { get; private set; }
        public SkyAssetSprite SpeakerSprite { get; private set; }
        public Position BubblePosition { get; private set; }

        /// <summary>
        /// Who speaks (a unit template, or the sprite shown instead), where the bubble sits, and whether the first
        /// message can be tapped away at its start (if not, taps move it on from the next frame: the tap under way as a
        /// dialog opens in the middle of play does not skip it).
        /// </summary>
        public void Initialize(CoreGame game, CoreGameView gameView, string unitTemplateId, SkyAssetSprite overrideSprite, Position position, bool isStartInterruptable)
        {
            SpeakerTemplateId = unitTemplateId;
            SpeakerSprite = overrideSprite;
            BubblePosition = position;
            SetIsInterruptable(isStartInterruptable);
            if (!isStartInterruptable)
            {
                StartCoroutine(InterruptableAfterStart());
            }
        }

        IEnumerator InterruptableAfterStart()
        {
            yield return null;
            SetIsInterruptable(true);
        }
    }
}
