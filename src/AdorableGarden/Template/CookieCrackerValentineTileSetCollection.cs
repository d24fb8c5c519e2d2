namespace Miraren.AdorableGarden.Template
{
	/// <summary>
	/// The Valentine festival's cookie cracker sets. No Valentine tile sets ship with the game data here, so the
	/// festival plays the Winter sets.
	/// </summary>
	public class CookieCrackerValentineTileSetCollection : CookieCrackerWinterTileSetCollection
	{
	}
}
