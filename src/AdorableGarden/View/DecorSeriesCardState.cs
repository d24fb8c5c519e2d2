/*
 * Three states of a decor series card: locked, current or bought.
 */
namespace Miraren.AdorableGarden.View;

public enum DecorSeriesCardState
{
	Locked,
	Current,
	Bought,
}
