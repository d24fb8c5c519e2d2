using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One part of a challenge's info panel (featured decor, gacha, rating, requirements, rewards,
    /// timer, units): it shows the challenge UIChallengeInfo hands it.
    /// </summary>
    public interface IUIChallengeInfoPart
    {
        HouseChallengeDef ChallengeDef { get; set; }

        void OnInitialize(HouseGame game, HouseGameView gameView);
    }

    /// <summary>
    /// A challenge's info panel: hands the event's challenge to each of its parts.
    /// </summary>
    public partial class UIChallengeInfo : MonoBehaviour
    {
        public HouseChallengeEventDef EventDef { get; private set; }
        public HouseChallengeDef ChallengeDef { get; private set; }

        public void Initialize(HouseGame game, HouseGameView gameView, HouseChallengeEventDef eventDef, HouseChallengeDef challengeDef)
        {
            EventDef = eventDef;
            ChallengeDef = challengeDef;
            foreach (var part in GetComponentsInChildren<IUIChallengeInfoPart>(true))
            {
                part.ChallengeDef = challengeDef;
                part.OnInitialize(game, gameView);
            }
        }

        /// <summary>
        /// Re-reads what changes while the panel is open: the requirements the house meets.
        /// </summary>
        public void Refresh()
        {
            foreach (var requirements in GetComponentsInChildren<UIChallengeInfoRequirements>(true))
            {
                requirements.OnRefresh();
            }
        }

        public void Unload()
        {
            StopAllCoroutines();
            EventDef = null;
            ChallengeDef = null;
        }
    }
}
