/*
 * Shared view text: a count-over-total string.Format pattern, a space, placeholder text, and
 * rich-text sprite tags for star, gem, crop star and race point.
 */
namespace Miraren.AdorableGarden.View;

public static class ViewStringUtil
{
	public const string CountOverTotal = "{0}/{1}";
	public const string Space = " ";
	public const string TripleQuestion = "???";
	public const string SpriteStar = "<sprite name=\"Star\" tint=1>";
	public const string SpriteGem = "<sprite name=\"Gem\">";
	public const string SpriteCropStar = "<sprite name=\"CropStar\">";
	public const string SpriteRacePoint = "<sprite name=\"RacePoint\">";
}
