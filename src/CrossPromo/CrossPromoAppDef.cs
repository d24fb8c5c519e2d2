using System.Collections.Generic;

namespace Miraren.CrossPromo
{
    /// <summary>
    /// A studio app that cross-promo ads may advertise; each def made is listed by GetAll.
    /// </summary>
    public partial class CrossPromoAppDef
    {
        static readonly List<CrossPromoAppDef> all = new List<CrossPromoAppDef>();

        public readonly string appId;

        public CrossPromoAppDef(string appId)
        {
            this.appId = appId;
            all.Add(this);
        }

        public static List<CrossPromoAppDef> GetAll()
        {
            return new List<CrossPromoAppDef>(all);
        }
    }
}
