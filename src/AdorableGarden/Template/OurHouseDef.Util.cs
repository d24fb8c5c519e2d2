namespace Miraren.AdorableGarden.Template
{
    public partial class OurHouseDef
    {
        /// <summary>
        /// The house's name, as the house views show it.
        /// </summary>
        public string houseName;
    }

    public partial class OurRoomDef
    {
        /// <summary>
        /// The room's name, as the room views show it.
        /// </summary>
        public string roomName;
    }
}
