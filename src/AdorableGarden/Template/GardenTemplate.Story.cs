namespace Miraren.AdorableGarden.Template
{
    public partial class LoungeFloorDef
    {
        /// <summary>
        /// The seat of a visiting party's avatar.
        /// </summary>
        public static string GetAvatarPlacementId(GreetingType greetingType)
        {
            return GetAvatarPlacementId((int)greetingType);
        }
    }
}
