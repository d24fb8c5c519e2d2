using Miraren.TravellersCafe.Core;
using UnityEngine;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// Something in the cafe made from a template (a unit, a decor slot, an item): its template id and where it
    /// is in its room.
    /// </summary>
    public abstract class TemplateObject
    {
        public string templateId;

        public abstract string GetInstanceId();

        public abstract Vector2 GetPos(CoreGame game);
    }
}
