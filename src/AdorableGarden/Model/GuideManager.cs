using System.Collections.Generic;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The guides (tutorials and popups) the player has finished, and the one now due.
    /// </summary>
    public class GuideManager
    {
        public string curGuideId;
        public List<string> completedGuideIds = new List<string>();

        public void SetCurGuideId(string guideId)
        {
            curGuideId = guideId;
        }

        /// <summary>
        /// Lists the guide once, however often it completes.
        /// </summary>
        public void SetGuideCompleted(string guideId)
        {
            if (!completedGuideIds.Contains(guideId))
            {
                completedGuideIds.Add(guideId);
            }
        }
    }
}
