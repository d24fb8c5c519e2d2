using System.Collections.Generic;

namespace Miraren.TravellersCafe.Template
{
    public partial class DecorSlotData
    {
        /// <summary>
        /// How many of the slot's decors the player may own (isForPlayer).
        /// </summary>
        public int GetNumDecorTemplatesForPlayer()
        {
            return GetDecorTemplateIdsForPlayer().Count;
        }

        /// <summary>
        /// The index-th of the slot's decors the player may own, in the slot's order; null past the end.
        /// </summary>
        public string GetDecorTemplateIdForPlayerByIndex(int index)
        {
            List<string> decorTemplateIdsForPlayer = GetDecorTemplateIdsForPlayer();
            return index >= 0 && index < decorTemplateIdsForPlayer.Count ? decorTemplateIdsForPlayer[index] : null;
        }

        List<string> GetDecorTemplateIdsForPlayer()
        {
            List<string> result = new List<string>();
            foreach (string decorTemplateId in decorTemplateIds)
            {
                if (DecorData.GetDecorById(decorTemplateId)?.isForPlayer == true)
                {
                    result.Add(decorTemplateId);
                }
            }
            return result;
        }
    }
}
