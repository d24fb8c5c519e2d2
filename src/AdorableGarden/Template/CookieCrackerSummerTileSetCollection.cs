namespace Miraren.AdorableGarden.Template
{
	/// <summary>
	/// The Summer festival's cookie cracker sets. No Summer tile sets ship with the game data here, so the
	/// festival plays the Winter sets.
	/// </summary>
	public class CookieCrackerSummerTileSetCollection : CookieCrackerWinterTileSetCollection
	{
	}
}
