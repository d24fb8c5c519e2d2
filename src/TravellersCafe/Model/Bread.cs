using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// A baked bread: its template and the bonus hearts a buff added to the template's hearts.
    /// </summary>
    public class Bread
    {
        public string breadId;
        public int bonus;

        public int GetTotalHearts()
        {
            return BreadData.GetBreadById(breadId).numHearts + bonus;
        }

        public override string ToString()
        {
            return breadId + " (" + GetTotalHearts() + " hearts)";
        }
    }
}
