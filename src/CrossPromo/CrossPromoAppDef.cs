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

        /// <summary>
        /// Made again (a restarted game's start data), the def replaces the one of its app.
        /// </summary>
        public CrossPromoAppDef(string appId)
        {
            this.appId = appId;
            all.RemoveAll(def => def.appId == appId);
            all.Add(this);
        }

        public static List<CrossPromoAppDef> GetAll()
        {
            return new List<CrossPromoAppDef>(all);
        }
    }
}
