using System;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Neighbour couples: rolls the couples on offer, invites one for a visit, and lets a visit
    /// that ran out be extended for an ad or let go (AvatarGardenAISubControllerExt).
    /// </summary>
    public class AvatarGardenAISubController : GardenAISubController
    {
        public override void OnUpdateFourFPS(GardenLogicContext context, float deltaTime) => AvatarGardenAISubControllerExt.OnUpdateFourFPS(this, context, deltaTime);

        public void InviteNeighbor(long neighborId, Action<string> callback) => AvatarGardenAISubControllerExt.InviteNeighbor(this, context, neighborId, callback);

        public void WatchAdToGenerateNeighborChoices(Action<bool> callback) => AvatarGardenAISubControllerExt.WatchAdToGenerateNeighborChoices(this, context, callback);

        public void WatchAdToExtendInvite(Action<string> callback) => AvatarGardenAISubControllerExt.WatchAdToExtendInvite(this, context, callback);

        public void SkipWatchAdToExtendInvite() => AvatarGardenAISubControllerExt.SkipWatchAdToExtendInvite(this, context);
    }
}
