using System.Collections;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Runs the pending deep link (DeepLinkGardenGameAISubControllerExt).
    /// </summary>
    public class DeepLinkGardenGameAISubController : GardenAISubController
    {
        public IEnumerator ProcessDeepLink(GardenLogicContext gContext, string deepLink) => DeepLinkGardenGameAISubControllerExt.ProcessDeepLink(this, gContext, deepLink);
    }
}
