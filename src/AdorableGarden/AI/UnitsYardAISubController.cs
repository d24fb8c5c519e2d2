using System.Collections.Generic;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Brings the avatars into the yard and keeps a changing number of visitors coming.
    /// </summary>
    public class UnitsYardAISubController : YardAISubController
    {
        public int tgtNumVisitors;
        public float secTillNextTgtNumVisitorsUpdate;
        public float nextVisitorSpawn;
        public List<string> eligibleVisitors = new List<string>();

        public override void FirstUpdate() => UnitsYardAISubControllerExt.FirstUpdate(this, context);
        public override void OnUpdateFourFPS(float deltaTime) => UnitsYardAISubControllerExt.OnUpdateFourFPS(this, context, deltaTime);
    }
}
