using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public partial class UIHouseDecorEditRect
    {
        /// <summary>
        /// The house and decor instance the rect frames while shown.
        /// </summary>
        public HouseType HouseType { get; set; }
        public long InstanceId { get; set; }
    }
}
